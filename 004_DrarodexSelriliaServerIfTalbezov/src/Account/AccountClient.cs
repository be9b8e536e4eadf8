/*
 * Typed client for the account service, built from a host address through
 * BaseClient<IAccountService>. Each of its three methods hands its request to the inherited Proxy
 * and returns that reply unchanged.
 */
using System.ServiceModel;
using Drarodex.Selrilia.Server.Base;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Account
{
    public class AccountClient : BaseClient<IAccountService>
	{
		public AccountClient(string hostAddress)
			: base(hostAddress)
		{	}

		public GetAccountInformationResult GetAccountInformation(GetAccountInformationRequest request)
		{
			return Proxy.GetAccountInformation(request);
		}

		public GetErrorInformationResult GetErrorInformation(GetErrorInformationRequest request)
		{
			return Proxy.GetErrorInformation(request);
		}

		public ReSendResult ReSend(ReSendRequest request)
		{
			return Proxy.ReSend(request);
		}
    }
}
