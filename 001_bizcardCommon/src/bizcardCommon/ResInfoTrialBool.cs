/*
 * Internal data contract that keeps isTrial as a string, so turning it into a bool is left to
 * callers.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel.Web;

namespace bizcardCommon
{
	/// <summary>
	/// 親バックAPI レスポンス
	/// トライアル判定
	/// </summary>
	[DataContract]
	class ResInfoTrialBool
	{
		[DataMember(Name = "isTrial")]
		public String isTrial { get; set; }
	}
}
