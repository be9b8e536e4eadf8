/*
 * Internal data contract mapping the serialized name zansu to Zansu, held as a string rather than
 * a number.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel.Web;

namespace bizcardCommon
{
	/// <summary>
	/// 親バックAPI レスポンス
	/// トライアル残日数
	/// </summary>
	[DataContract]
	class ResInfoTrialZansu
	{
		[DataMember(Name = "zansu")]
		public String Zansu { get; set; }
	}
}
