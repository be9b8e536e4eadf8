/*
 * Reply to GetErrorInformation, adding errorList, a list of ErrorData entries, to the BaseResult
 * status and messages. The list is empty, not null, on a new instance, and its JSON key follows
 * the private field name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Account
{
	#region GetErrorInformationResult / 返信

	/// <summary>
	/// エラー情報取得返信情報。
	/// </summary>
	[DataContract(Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class GetErrorInformationResult : BaseResult
	{
		[DataMember]
		private List<ErrorData> errorList = new List<ErrorData>();

		public List<ErrorData> ErrorList
		{
			get { return errorList; }
			set { errorList = value; }
		}
	}

	#endregion
}
