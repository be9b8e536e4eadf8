/*
 * Common parent of every reply type here. It keeps the status as the ErrorStatus name string,
 * which defaults to "NoError", and it starts the message list empty. Status converts that string
 * to and from the enum, while SetStatus stores any raw string as is.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0
{
	/// <summary>
	/// サーバーインターフェースの返信情報。すべての返信情報クラスの共通親クラスです。
	/// </summary>
	[DataContract(Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class BaseResult
	{
		/// <summary>
		/// エラーステータス。(既定値は NoError)
		/// </summary>
		[DataMember]
		private string status = ErrorStatus.NoError.ToString();

		/// <summary>
		/// This field lacks DataMember, so it is never serialized and exists only on the local
		/// object.
		/// </summary>
		private string noticeMessage;

		[DataMember]
		private List<Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common.Message> messageList = new List<Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common.Message>();

		public ErrorStatus Status
		{
			// Enum.Parse accepts names and numbers, so "TimeOut" and "-2" both give TimeOut. A
			// string matching neither, which SetStatus can store, throws ArgumentException here.
			get { return (ErrorStatus)Enum.Parse(typeof(ErrorStatus), status); }
			set { status = value.ToString(); }
		}

		public void SetStatus(string status)
		{
			this.status = status;
		}

		public string NoticeMessage
		{
			get { return noticeMessage; }
			set { noticeMessage = value; }
		}

		public List<Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common.Message> MessageList
		{
			get { return messageList; }
			set { messageList = value; }
		}
	}
}
