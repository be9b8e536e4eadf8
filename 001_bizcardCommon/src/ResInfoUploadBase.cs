/*
 * Data contract with a status code, tranid and error message; DataMembers without a Name serialize
 * under their property names.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel.Web;

/// <summary>
/// 親バックAPI レスポンス
/// 名刺アップロードベース
/// </summary>
[DataContract]
public class ResInfoUploadBase
{
	[DataMember]
	public int statusCode {get; set;}

	[DataMember]
	public int tranid {get; set;}
	
	[DataMember]
	public String errorMessage { get; set; }
}
