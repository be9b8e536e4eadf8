/*
 * Converts scanner images to bytes in GDI+ formats and compares bitmaps pixel by pixel.
 * EncodeImage picks the GDI+ format through GetSystemFormat and applies a quality setting only for
 * Jfif. It always saves a Bitmap copy of the input, so the caller's image is never disposed.
 * ImageEquals reads both bitmaps as 32-bit pixels through unsafe pointers.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Drarodex.ScannerLibrary.Utilities
{
	internal class ImageUtils
	{
		/// <summary>
		/// 独自フォーマットをシステムフォーマットに変換。不明な場合はnull。
		/// </summary>
		/// <param name="format"></param>
		/// <returns></returns>
		public static System.Drawing.Imaging.ImageFormat GetSystemFormat(ImageFormat format)
		{
			// Tiff and TiffMulti both map to GDI+ Tiff, and Exif and Spiff, both JPEG files, map to
			// Jpeg (GDI+ has no Exif encoder); Unknown and any unlisted value give null.
			switch (format)
			{
				case ImageFormat.Tiff:
				case ImageFormat.TiffMulti:
					return System.Drawing.Imaging.ImageFormat.Tiff;
				case ImageFormat.Bmp:
					return System.Drawing.Imaging.ImageFormat.Bmp;
				case ImageFormat.Jfif:
					return System.Drawing.Imaging.ImageFormat.Jpeg;
				case ImageFormat.Exif:
				case ImageFormat.Spiff:
					return System.Drawing.Imaging.ImageFormat.Jpeg;
				case ImageFormat.Png:
					return System.Drawing.Imaging.ImageFormat.Png;
				case ImageFormat.Unknown:
				default:
					return null;
			}
		}
		/// <summary>
		/// 符号化。
		/// </summary>
		/// <param name="image"></param>
		/// <returns></returns>
		public static byte[] EncodeImage(Image image, ImageFormat format, int quality)
		{
			// Unknown or unmapped formats keep the image's own raw format instead of failing.
			System.Drawing.Imaging.ImageFormat systemFormat = GetSystemFormat(format) ?? image.RawFormat;

			// Only Jfif with a quality of zero or more gets an explicit quality. Exif and Spiff
			// also map to Jpeg, but they take the plain Save path below with no quality parameter,
			// as does a negative quality.
			if ((format == ImageFormat.Jfif) && (quality >= 0))
			{
				// JPEGの場合、品質の指定ができる。
				var codec = ImageCodecInfo.GetImageEncoders()
					.FirstOrDefault(item => item.FormatID.Equals(systemFormat.Guid));
				// Save with encoder parameters needs an ImageCodecInfo rather than an ImageFormat,
				// hence the lookup of the installed encoder whose FormatID equals the chosen
				// format's Guid.
				var encoderParameters = new EncoderParameters(1);
				var qualityParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
				encoderParameters.Param[0] = qualityParameter;
				// Reassigning image makes the using block dispose only the copy, leaving the
				// caller's Image open.
				using (image = new Bitmap(image))
				using (var s = new MemoryStream())
				{
					image.Save(s, codec, encoderParameters);
					return s.ToArray();
				}
			}
			
			using (image = new Bitmap(image))
			using (var s = new MemoryStream())
			{
				image.Save(s, systemFormat);
				return s.ToArray();
			}
		}
		/// <summary>
		/// 比較する。
		/// </summary>
		/// <param name="image1"></param>
		/// <param name="image2"></param>
		/// <returns></returns>
		public static unsafe bool ImageEquals(Bitmap image1, Bitmap image2)
		{
			// Null のとき
			if (image1 == null && image2 == null)
				return true;
			if (image1 == null || image2 == null)
				return false;
			// サイズ比較
			if (!image1.Size.Equals(image2.Size))
				return false;

			// ＲＧＢを走査する。
			BitmapData p1 = null;
			BitmapData p2 = null;
			try
			{
				Rectangle rect = new Rectangle(Point.Empty, image1.Size);
				// Both images are locked as Format32bppRgb, so each pixel reads as one int
				// whatever the source pixel formats are. Images stored in different formats can
				// therefore still compare equal.
				p1 = image1.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
				p2 = image2.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
				
				int* cp1 = (int*)p1.Scan0.ToPointer();
				int* cp2 = (int*)p2.Scan0.ToPointer();
				// Compares Width ints per row, then moves each pointer by its own Stride in bytes,
				// so every row starts at the locked data's row start even when rows carry padding.
				for (int y = 0; y < rect.Height; y++)
				{
					for (int x = 0; x < rect.Width; x++)
					{
						if (cp1[x] != cp2[x])
							return false;
					}
					cp1 = (int*)((byte*)cp1 + p1.Stride);
					cp2 = (int*)((byte*)cp2 + p2.Stride);
				}
			}
			finally
			{
				// Also runs on the early return for a differing pixel. Each image is unlocked only
				// if its own lock succeeded.
				if (p2 != null)
					image2.UnlockBits(p2);
				if (p1 != null)
					image1.UnlockBits(p1);
			}

			return true;
		}
	}
}
