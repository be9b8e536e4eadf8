/*
 * A name/value string pair, serialized as "option", that UploadFileRequest sends in its option
 * list. The static strings are predefined names for it and are not serialized themselves.
 */
using System.Runtime.Serialization;
namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common
{
	/// <summary>
	/// オプション情報。
	/// </summary>
	[DataContract(Name = "option", Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class OptionData
	{
		public static readonly string SendUrl = "sendUrl";
		public static readonly string ReceiveDate = "receiveDate";
		public static readonly string ReceiveUser = "receiveUser";
		public static readonly string Note = "note";
		public static readonly string EmployeeCode = "employeeCode";
		public static readonly string UserID = "userID";
		public static readonly string IsTargetMemo = "isTargetMemo";

		[DataMember]
		private string name;

		[DataMember]
		private string value;

		public OptionData()
		{ }

		public OptionData(string name, string value)
		{
			this.name = name;
			this.value = value;
		}

		/// <summary>
		/// For example, new OptionData(OptionData.Note, "x") prints as "name:note,value:x".
		/// UploadFileRequest.ToString uses this once per option.
		/// </summary>
		public override string ToString()
		{
			return "name:" + name + ",value:" + value;
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}
	}
}
