/*
 * Reply to GetAccountInformation, adding a list of AmountData name/value pairs to the BaseResult
 * status and messages. On a newly constructed instance the list is empty rather than null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Account
{
	#region GetAccountInformationResult / 返信

	/// <summary>
	/// アカウント情報返信情報。
	/// </summary>
	[DataContract(Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class GetAccountInformationResult : BaseResult
	{
		[DataMember]
		private List<AmountData> amountDataList = new List<AmountData>();

		public List<AmountData> AmountDataList
		{
			get { return amountDataList; }
			set { amountDataList = value; }
		}
	}

    #endregion
}
