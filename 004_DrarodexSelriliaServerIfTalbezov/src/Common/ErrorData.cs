/*
 * One error entry returned by GetErrorInformation, holding a DateTime, an int code, a text and a
 * user ID.
 */
using System;
using System.Runtime.Serialization;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common
{
	/// <summary>
	/// エラー情報。
	/// </summary>
	[DataContract(Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class ErrorData
	{
		[DataMember]
		private DateTime date;

		[DataMember]
		private int code;

		[DataMember]
		private string text;

		/// <summary>
		/// The JSON key is "employeeCode", not "userID", so the wire name differs from the UserID
		/// property. Renaming the field leaves the key unchanged because the name is given
		/// explicitly.
		/// </summary>
		[DataMember(Name = "employeeCode")]
		private string userID;

		public ErrorData()
		{ }

		public ErrorData( DateTime date, int code, string text, string userID)
		{
			this.date = date;
			this.code = code;
			this.text = text;
			this.userID = userID;
		}
		public DateTime Date
		{
			get { return date; }
			set { date = value; }
		}
		public int Code
		{
			get { return code; }
			set { code = value; }
		}
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public string UserID
		{
			get { return userID;}
			set { userID = value; }
		}
	}
}
