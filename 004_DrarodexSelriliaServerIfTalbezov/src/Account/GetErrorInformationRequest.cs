using System.Runtime.Serialization;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Account
{
	#region GetErrorInformationRequest / 要求

	/// <summary>
	/// エラー取得要求情報。
	/// </summary>
	[DataContract( Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class GetErrorInformationRequest : BaseRequest
	{
	}


	#endregion
}
