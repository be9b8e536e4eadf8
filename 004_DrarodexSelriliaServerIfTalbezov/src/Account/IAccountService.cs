/*
 * Declares the account service contract: three operations, each an HTTP POST that takes and
 * returns JSON at its own UriTemplate path. With the default bare body style, the request object
 * itself is the body, so its DataMember fields become the top-level JSON keys. The Base Setting
 * attribute records port 443, name "account" and version 1.0, and AccountClient is the typed
 * caller.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using Drarodex.Selrilia.Server.Base;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Account
{
    [Drarodex.Selrilia.Server.Base.Setting(Port = 443, Name = "account", Version = "1.0", Format = "Json")]
    [ServiceContract( Namespace = "http://www.vendor.example/talbezo/1.0")]
	public interface IAccountService
	{
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "/GetAccountInformation")]
        [OperationContract]
        GetAccountInformationResult GetAccountInformation(GetAccountInformationRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "/GetErrorInformation")]
        GetErrorInformationResult GetErrorInformation(GetErrorInformationRequest request);

        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "/ReSend")]
        [OperationContract]
        ReSendResult ReSend(ReSendRequest request);
    }
}
