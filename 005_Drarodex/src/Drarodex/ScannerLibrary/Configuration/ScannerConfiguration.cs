/*
 * Holds the serializable tables that map scanner names to scanner types and scanner types to scan
 * parameters. GetParameters first resolves a name through GetScannerType, then looks up that
 * type's parameters.
 */
using System;
using Drarodex.ScannerLibrary.Utilities;
using System.Xml.Serialization;

namespace Drarodex.ScannerLibrary.Configuration
{
	/// <summary>
	/// スキャナー設定。
	/// </summary>
	[Serializable]
	public class ScannerConfiguration
	{
		public Pair<string, ScannerType>[] ScannerTypes;
		public Pair<ScannerType, ScanningParameters>[] ScanningParameters;
		internal ScannerType GetScannerType(string name)
		{
			foreach (var st in this.ScannerTypes)
			{
				// Names match with string equality, so case counts. The first matching entry wins.
				if (st.First.Equals(name))
				{
					return st.Second;
				}
			}
			// わからないときは 汎用 と思う。
			return ScannerType.General;
		}
		internal ScanningParameters GetParameters(string name)
		{
			var type = GetScannerType(name);
			// type が特定できないか特定メーカー用の設定がない場合は 汎用 を返す。
			ScanningParameters generalParameter = null;
			// Returns the type's own entry as soon as it is found, even if a General entry came
			// earlier. For example, with entries [General, X] and type X, it returns X's
			// parameters. Returns null when the table has neither entry.
			foreach (var sp in this.ScanningParameters)
			{
				if (sp.First.Equals(type))
				{
					return sp.Second;
				}
				if (sp.First.Equals(ScannerType.General))
				{
					generalParameter = sp.Second;
				}
			}
			return generalParameter;
		}
	}
}
