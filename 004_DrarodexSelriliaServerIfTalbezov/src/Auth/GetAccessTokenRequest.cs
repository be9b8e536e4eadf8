/*
 * Request body for GetAccessToken, carrying a client key, secret, version and claim code on top of
 * the inherited access token. All four strings start as string.Empty, so a request built in code
 * sends empty strings for fields left unset rather than nulls.
 */
using System.Runtime.Serialization;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Auth
{
	[DataContract(Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class GetAccessTokenRequest : BaseRequest
	{
		[DataMember]
		private string clientKey = string.Empty;

		[DataMember]
		private string clientSecret = string.Empty;

		[DataMember]
		private string clientVersion = string.Empty;

		[DataMember]
		private string claimCode = string.Empty;

		/// <summary>
		/// DataContract deserialization does not run this constructor or the field initializers, so
		/// the string.Empty defaults hold only for objects built in code.
		/// </summary>
		public GetAccessTokenRequest()
		{ }

		public override string ToString()
		{
			return "ClientKey:" + ClientKey
				 + "\nClientSecret:" + ClientSecret
				 + "\nClientVersion:" + ClientVersion
				 + "\nClaimCode:" + ClaimCode;
		}


		public string ClientKey
		{
			get { return clientKey; }
			set { clientKey = value; }
		}

		public string ClientSecret
		{
			get { return clientSecret; }
			set { clientSecret = value; }
		}

		public string ClientVersion
		{
			get { return clientVersion; }
			set { clientVersion = value; }
		}

		public string ClaimCode
		{
			get { return claimCode; }
			set { claimCode = value; }
		}
	}
}
