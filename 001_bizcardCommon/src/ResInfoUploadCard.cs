/*
 * Data contract with a status code, cardid and error message; DataMembers without a Name serialize
 * under their property names.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel.Web;

/// <summary>
/// 親バックAPI レスポンス
/// 名刺アップロード
/// </summary>
[DataContract]
public class ResInfoUploadCard
{
	[DataMember]
	public int statusCode {get; set;}

	[DataMember]
	public int cardid { get; set; }
	
	[DataMember]
	public String errorMessage { get; set; }
}
