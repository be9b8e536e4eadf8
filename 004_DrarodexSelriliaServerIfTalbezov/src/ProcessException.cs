using System;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0
{
	/// <summary>
	/// 処理例外。
	/// </summary>
	public class ProcessException : ApplicationException
	{
		/// <summary>
		/// Defaults to Error, so the parameterless and message-only forms still carry a failing
		/// status.
		/// </summary>
		private ErrorStatus status = ErrorStatus.Error;
		/// <summary>
		/// Starts empty; only the three-argument constructor with notifyMessage replaces it.
		/// </summary>
		private string notifyMessage = string.Empty;

		/// <summary>
		/// ProcessException( 処理例外 ) 新しいインスタンスを初期化します。
		/// </summary>
		public ProcessException() : base()
		{ }

		/// <summary>
		/// ProcessException( 処理例外 ) 新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="status"></param>
		public ProcessException(ErrorStatus status)
		{
			// Calls the base constructor with no arguments, so Message is the default exception
			// text.
			this.status = status;
		}

		/// <summary>
		/// ProcessException( 処理例外 ) 新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="status"></param>
		/// <param name="message"></param>
		public ProcessException(ErrorStatus status, string message) : base(message)
		{
			this.status = status;
		}

		/// <summary>
		/// ProcessException( 処理例外 ) 新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="status"></param>
		/// <param name="message"></param>
		/// <param name="notifyMessage"></param>
		public ProcessException(ErrorStatus status, string message, string notifyMessage)
			: base(message)
		{
			this.status = status;
			this.notifyMessage = notifyMessage;
		}

		/// <summary>
		/// ProcessException( 処理例外 ) 新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="status"></param>
		/// <param name="message"></param>
		/// <param name="innerException"></param>
		public ProcessException(ErrorStatus status, string message, Exception innerException)
			: base(message, innerException)
		{
			// Keeps the inner exception, but notifyMessage stays empty in this form.
			this.status = status;
		}

		/// <summary>
		/// 状態。
		/// </summary>
		public ErrorStatus Status
		{
			get { return status; }
		}

		/// <summary>
		/// エンドユーザーへのメッセージ
		/// </summary>
		public string NotityMessage
		{
			get { return notifyMessage; }
		}
	}
}
