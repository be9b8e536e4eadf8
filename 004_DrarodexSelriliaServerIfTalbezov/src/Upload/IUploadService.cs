/*
 * Declares the upload service contract: one JSON POST at /UploadFile taking an UploadFileRequest.
 * The Base Setting attribute tags it with port 443, name "upload" and version 1.0, and
 * UploadClient calls it.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using Drarodex.Selrilia.Server.Base;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Upload
{
    [ServiceContract(Namespace = "http://www.vendor.example/talbezo/1.0")]
    [Drarodex.Selrilia.Server.Base.Setting(Port = 443, Name = "upload", Version = "1.0", Format = "Json")]
    public interface IUploadService
	{
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "/UploadFile")]
        [OperationContract]
        UploadFileResult UploadFile(UploadFileRequest request);

    }
}
