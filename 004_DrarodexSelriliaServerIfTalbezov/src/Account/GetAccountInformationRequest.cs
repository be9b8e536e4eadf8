/*
 * Request body for GetAccountInformation. Besides the inherited access token, it carries one int
 * serialized under the field name "date". ToString renders it as, for example, "date:5".
 */
using System.Runtime.Serialization;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Account
{
	#region GetAccountInformationRequest / 要求

	/// <summary>
	/// アカウント情報取得要求情報。
	/// </summary>
	[DataContract(Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class GetAccountInformationRequest : BaseRequest
	{
		[DataMember]
		private int date;

		public override string ToString()
		{
			return "date:" + date;
		}

        public int Date
        {
            get { return date; }
            set { date = value; }
        }
    }

    #endregion
}
