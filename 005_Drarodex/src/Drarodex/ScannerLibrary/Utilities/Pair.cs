/*
 * A mutable two-value holder; the public parameterless constructor and settable properties let
 * XmlSerializer rebuild it.
 */
using System;

namespace Drarodex.ScannerLibrary.Utilities
{
	/// <summary>
	/// ペア。XML にシリアライズできる。
	/// </summary>
	[Serializable]
	public class Pair<T1, T2>
	{
		public Pair() { }

		public Pair(T1 first, T2 second)
		{
			First = first;
			Second = second;
		}

		public T1 First { get; set; }

		public T2 Second { get; set; }
	}
}
