/*
 * Builds a Pair from two values, letting the compiler infer both type arguments.
 */
namespace Drarodex.ScannerLibrary.Utilities
{
	/// <summary>
	/// ペアに関するユーティリティ。
	/// </summary>
	internal static class PairUtils
	{
		public static Pair<T1, T2> MakePair<T1, T2>(T1 first, T2 second)
		{
			return new Pair<T1, T2>(first, second);
		}
	}
}
