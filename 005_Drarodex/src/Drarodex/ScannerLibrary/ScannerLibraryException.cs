/*
 * Exceptions for scanner failures, each keeping the Scanner it concerns. The three subclasses fix
 * the message text, which ends with the scanner's string form.
 */
using System;

namespace Drarodex.ScannerLibrary
{
	/// <summary>
	/// スキャナーライブラリの例外。どのスキャナーで起きたかを持つ。
	/// </summary>
	public class ScannerLibraryException : Exception
	{
		public ScannerLibraryException(Scanner scanner, string message)
			: base(message)
		{
			Scanner = scanner;
		}

		public Scanner Scanner { get; private set; }
	}

	/// <summary>
	/// スキャナーに接続できない。
	/// </summary>
	public class ScannerCannotConnectException : ScannerLibraryException
	{
		/// <summary>
		/// The message is built by string concatenation, so a null scanner leaves the text ending
		/// after the colon.
		/// </summary>
		public ScannerCannotConnectException(Scanner scanner)
			: base(scanner, "スキャナーに接続できません: " + scanner) { }
	}

	/// <summary>
	/// スキャナーが接続されていない。
	/// </summary>
	public class ScannerNotConnectedException : ScannerLibraryException
	{
		public ScannerNotConnectedException(Scanner scanner)
			: base(scanner, "スキャナーが接続されていません: " + scanner) { }
	}

	/// <summary>
	/// 用紙がない。
	/// </summary>
	public class ScannerNoPaperException : ScannerLibraryException
	{
		public ScannerNoPaperException(Scanner scanner)
			: base(scanner, "用紙がセットされていません: " + scanner) { }
	}
}
