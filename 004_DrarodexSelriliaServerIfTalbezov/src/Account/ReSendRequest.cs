/*
 * Request body for ReSend. Alongside the inherited access token it carries one string, sendUrl,
 * which stays null unless it is set.
 */
using System.Runtime.Serialization;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Account
{
	/// <summary>
	/// 再送要求情報。
	/// </summary>
	[DataContract( Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class ReSendRequest : BaseRequest
	{
		[DataMember]
		private string sendUrl;

		public string SendUrl
		{
			get { return sendUrl; }
			set { sendUrl = value; }
		}
	}
}
