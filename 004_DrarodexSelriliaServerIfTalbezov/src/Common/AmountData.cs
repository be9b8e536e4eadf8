/*
 * Named long value returned in account replies. The static FileCount string is a ready-made name
 * for it and, being static, is not serialized.
 */
using System.Runtime.Serialization;
namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common
{
    /// <summary>
    /// 金額情報。
    /// </summary>
    [DataContract( Namespace = "http://www.vendor.example/talbezo/1.0")]
	public class AmountData
	{
		public static readonly string FileCount = "fileCount";

		[DataMember]
		private string name;

		[DataMember]
		private long value;

		public AmountData()
		{ }

        public AmountData(string name, long value)
        {
            this.name = name;
            this.value = value;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// In the getter, value means the field, but the setter needs this.value because there
        /// value is the incoming argument.
        /// </summary>
        public long Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
