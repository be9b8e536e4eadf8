/*
 * Holds only statusCode and errorMessage, serialized under those property names since no
 * DataMember Name is set.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel.Web;

/// <summary>
/// 親バックAPI レスポンス
/// 名刺アップロード終了
/// </summary>
[DataContract]
public class ResInfoUploadEnd
{
	[DataMember]
	public int statusCode {get; set;}
	
	[DataMember]
	public String errorMessage { get; set; }
}
