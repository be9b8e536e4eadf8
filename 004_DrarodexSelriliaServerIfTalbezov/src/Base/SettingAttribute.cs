using System;

namespace Drarodex.Selrilia.Server.Base
{
	/// <summary>
	/// Where a service contract is served: hostAddress + ":" + Port + "/" + Name + "/" + Version.
	/// Format names the message format of its operations.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface)]
	public class SettingAttribute : Attribute
	{
		public int Port { get; set; }

		public string Name { get; set; }

		public string Version { get; set; }

		public string Format { get; set; }
	}
}
