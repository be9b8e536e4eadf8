/*
 * Typed client for the auth service. GetAccessToken passes its request to the inherited Proxy and
 * returns the reply as is.
 */
using System.ServiceModel;
using Drarodex.Selrilia.Server.Base;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Auth
{
	public class AuthClient : BaseClient<IAuthService>
	{
		public AuthClient(string hostAddress)
			: base(hostAddress)
		{ }

		public GetAccessTokenResult GetAccessToken(GetAccessTokenRequest request)
		{
			return Proxy.GetAccessToken(request);
		}
	}
}
