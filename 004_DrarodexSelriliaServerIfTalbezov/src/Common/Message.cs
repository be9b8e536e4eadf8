/*
 * A message attached to replies through BaseResult.MessageList, serialized under the contract name
 * "message". It carries an id, start and end times as longs, type, level and timing strings, and
 * per-language MessageContent entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common
{
	/// <summary>
	/// メッセージ情報。
	/// </summary>
	[DataContract(Name = "message", Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class Message
	{
		/// <summary>
		/// The Order values fix the JSON member order as listed, 1 to 7. Without them the
		/// serializer would sort members alphabetically.
		/// </summary>
		[DataMember(Order = 1)]
		private string id = string.Empty;

		[DataMember(Order = 2)]
		private long startTime;

		[DataMember(Order = 3)]
		private long endTime;

		[DataMember(Order = 4)]
		private string type = string.Empty;

		[DataMember(Order = 5)]
		private string level = string.Empty;

		[DataMember(Order = 6)]
		private string timing = string.Empty;

		/// <summary>
		/// On a newly constructed message this list starts empty, and the strings above start as
		/// string.Empty.
		/// </summary>
		[DataMember(Order = 7)]
		private List<MessageContent> contentList = new List<MessageContent>();

		public string ID
		{
			get { return id; }
			set { id = value; }
		}

		public long StartTime
		{
			get { return startTime; }
			set { startTime = value; }
		}

		public long EndTime
		{
			get { return endTime; }
			set { endTime = value; }
		}

		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		public string Level
		{
			get { return level; }
			set { level = value; }
		}

		public string Timing
		{
			get { return timing; }
			set { timing = value; }
		}

		/// <summary>
		/// コンテント一覧。
		/// </summary>
		public List<MessageContent> ContentList
		{
			get { return contentList; }
			set { contentList = value; }
		}
	}
}
