/*
 * Loads the embedded error.png on first use and returns that same cached Bitmap to every later
 * caller.
 */
using System.Drawing;

namespace Drarodex.ScannerLibrary.Properties
{
	/// <summary>
	/// ライブラリのリソース。
	/// </summary>
	internal static class Resources
	{
		private static Bitmap errorImage;

		/// <summary>
		/// エラー画像: classTWAIN.GetImage がページなしで返す画像と同じもの。
		/// </summary>
		internal static Bitmap error
		{
			get
			{
				if (errorImage == null)
				{
					using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("error.png"))
					using (var loaded = new Bitmap(stream))
					{
						// The copy lets the stream close, since a Bitmap read from a stream needs
						// that stream open for its whole life.
						errorImage = new Bitmap(loaded);
					}
				}
				return errorImage;
			}
		}
	}
}
