/*
 * Typed client for the upload service. UploadFile forwards its request to the inherited Proxy and
 * returns that reply unchanged.
 */
using System.ServiceModel;
using Drarodex.Selrilia.Server.Base;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Upload
{
    public class UploadClient : BaseClient<IUploadService>
	{
		public UploadClient(string hostAddress)
			: base(hostAddress)
		{}

		public UploadFileResult UploadFile(UploadFileRequest request)
		{
			return Proxy.UploadFile(request);
		}
	}
}
