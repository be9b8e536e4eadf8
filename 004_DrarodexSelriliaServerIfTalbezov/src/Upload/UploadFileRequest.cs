/*
 * Upload request body: a file Guid, a list of OptionData name/value pairs and the raw file bytes,
 * on top of the inherited access token.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Upload
{
	[Serializable]
	[DataContract(Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class UploadFileRequest : BaseRequest
	{
		[DataMember]
		private Guid fileID;

		[DataMember]
		private List<OptionData> optionDataList = new List<OptionData>();

		[DataMember]
		private byte[] binaryData;

		/// <summary>
		/// Writes the Guid, then one "name:...,value:..." line per option, and leaves out the
		/// bytes. With Guid g and one option (note, x) it returns "fileID:g\nname:note,value:x\n".
		/// It iterates optionDataList, so that list must not be null.
		/// </summary>
		public override string ToString()
		{
			StringBuilder bld = new StringBuilder("fileID:" + fileID + "\n");

			foreach ( OptionData data in optionDataList )
			{
				bld.Append(data.ToString() + "\n");
			}

			return bld.ToString();
		}

		public Guid FileID
		{
			get { return fileID; }
			set { fileID = value; }
		}

		public byte[] BinaryData
		{
			get { return binaryData; }
			set { binaryData = value; }
		}

		public List<OptionData> OptionDataList
		{
			get { return optionDataList; }
			set { optionDataList = value; }
		}
	}
}
