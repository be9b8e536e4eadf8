/*
 * Abstract root of every request type here. It gives each one an accessToken member that is null
 * until the caller sets it.
 */
using System;
using System.Runtime.Serialization;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0
{
	[Serializable]
	[DataContract(Namespace = "http://www.vendor.example/talbezo/1.0")]
	public abstract class BaseRequest
	{
		[DataMember]
		private string accessToken = null;

		public BaseRequest()
		{ }

		public string AccessToken
		{
			get { return accessToken; }
			set { accessToken = value; }
		}
	}
}
