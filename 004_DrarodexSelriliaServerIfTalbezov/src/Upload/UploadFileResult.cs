/*
 * Reply to UploadFile, adding the Guid of the uploaded file to the BaseResult status and messages.
 */
using System;
using System.Runtime.Serialization;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Upload
{
	/// <summary>
	/// ファイルアップロード返信情報。
	/// </summary>
	[DataContract(Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class UploadFileResult : BaseResult
	{
		[DataMember]
		private Guid fileID;

		public Guid FileID
		{
			get { return fileID; }
			set { fileID = value; }
		}
	}
}
