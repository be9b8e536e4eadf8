using System.Runtime.Serialization;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Account
{
	/// <summary>
	/// 再送返信情報。
	/// </summary>
	[DataContract( Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class ReSendResult : BaseResult
	{}
}
