/*
 * Deserializes one whole XML file into T with XmlSerializer. Open and parse errors reach the
 * caller, and the file is closed either way.
 */
using System.IO;
using System.Xml.Serialization;

namespace Drarodex.ScannerLibrary.Utilities
{
	/// <summary>
	/// 設定ファイルに関するユーティリティ。
	/// </summary>
	internal static class ConfigUtils
	{
		/// <summary>
		/// XML ファイルから設定を読み込む。
		/// </summary>
		public static T FromXmlFile<T>(string path)
		{
			using (var stream = File.OpenRead(path))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
			}
		}
	}
}
