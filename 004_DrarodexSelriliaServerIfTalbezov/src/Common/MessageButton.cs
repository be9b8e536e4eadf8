/*
 * A button shown with a MessageContent, serialized as "button" with title, action and url in that
 * fixed order. All three start as string.Empty, so a button built in code sends empty strings for
 * any left unset.
 */
using System.Runtime.Serialization;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common
{
	/// <summary>
	/// メッセージボタン情報。
	/// </summary>
	[DataContract(Name = "button", Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class MessageButton
	{
		[DataMember(Order = 1)]
		private string title = string.Empty;

		[DataMember(Order = 2)]
		private string action = string.Empty;

		[DataMember(Order = 3)]
		private string url = string.Empty;

		/// <summary>
		/// ボタンタイトル。
		/// </summary>
		public string Title
		{
			get { return title; }
			set { title = value; }
		}

		/// <summary>
		/// ボタンアクション( none, direct )
		/// </summary>
		public string Action
		{
			get { return action; }
			set { action = value; }
		}

		/// <summary>
		/// ボタンをおした後の url
		/// </summary>
		public string Url
		{
			get { return url; }
			set { url = value; }
		}
	}
}
