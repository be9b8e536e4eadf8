/*
 * One language's title, text and optional buttons for a Message. It is serialized as "content"
 * with members in the order lang, title, text, buttonList.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common
{
	/// <summary>
	/// メッセージコンテント情報。
	/// </summary>
	[DataContract(Name = "content", Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class MessageContent
	{
		[DataMember(Order = 1)]
		private string lang = string.Empty;

		[DataMember(Order = 2)]
		private string title = string.Empty;

		[DataMember(Order = 3)]
		private string text = string.Empty;

		/// <summary>
		/// Unlike every other list field in these types, buttonList has no initializer. It is null
		/// until assigned, so code reading ButtonList has to allow for null.
		/// </summary>
		[DataMember(Order = 4)]
		private List<MessageButton> buttonList;

		/// <summary>
		/// 言語。( 例：ja, en, fr, zh_CN, it )
		/// </summary>
		public string Lang
		{
			get { return lang; }
			set { lang = value; }
		}

		/// <summary>
		/// タイトル。
		/// </summary>
		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		/// <summary>
		/// 内容。
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// ボタン一覧。
		/// </summary>
		public List<MessageButton> ButtonList
		{
			get { return buttonList; }
			set { buttonList = value; }
		}
	}
}
