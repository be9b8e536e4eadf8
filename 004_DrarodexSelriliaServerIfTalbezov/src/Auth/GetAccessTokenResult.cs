/*
 * Reply to GetAccessToken. Beyond the BaseResult status and messages it carries an access token
 * and a server address, both null on a fresh instance.
 */
using System.Runtime.Serialization;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Auth
{
	[DataContract(Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class GetAccessTokenResult : BaseResult
	{
		[DataMember]
		private string accessToken = null;

		public GetAccessTokenResult()
		{ }

		public string AccessToken
		{
			get { return accessToken; }
			set { accessToken = value; }
		}

		[DataMember]
		private string serverAddress = null;

		public string ServerAddress
		{
			get { return serverAddress; }
			set { serverAddress = value; }
		}
	}
}
