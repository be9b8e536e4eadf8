/*
 * Declares the auth service contract with a single JSON POST operation at /GetAccessToken. The
 * Base Setting attribute tags it with port 443, name "auth" and version 1.0, and AuthClient calls
 * it.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using Drarodex.Selrilia.Server.Base;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Auth
{
    [ServiceContract(Namespace = "http://www.vendor.example/talbezo/1.0")]
    [Drarodex.Selrilia.Server.Base.Setting(Port = 443, Name = "auth", Version = "1.0", Format = "Json")]
    public interface IAuthService
	{
		[WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "/GetAccessToken")]
        [OperationContract]
		GetAccessTokenResult GetAccessToken(GetAccessTokenRequest request);

    }
}
