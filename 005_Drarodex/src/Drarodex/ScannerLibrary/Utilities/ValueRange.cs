/*
 * An immutable minimum, maximum and default for a setting; the constructor stores the three values
 * as given, without ordering or range checks.
 */
namespace Drarodex.ScannerLibrary.Utilities
{
	/// <summary>
	/// 値の範囲: 最小値、最大値、既定値。
	/// </summary>
	public class ValueRange<T>
	{
		public ValueRange(T minValue, T maxValue, T defaultValue)
		{
			MinValue = minValue;
			MaxValue = maxValue;
			DefaultValue = defaultValue;
		}

		public T MinValue { get; private set; }

		public T MaxValue { get; private set; }

		public T DefaultValue { get; private set; }
	}
}
