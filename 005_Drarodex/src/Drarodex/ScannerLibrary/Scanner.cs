/*
 * Abstract base for one scanner device. The constructor resolves the scanner type and scan
 * parameters from the manager's configuration by name. Derived classes supply connection,
 * calibration and Scan. They call ReloadParameters to re-read the configuration, Encode to turn
 * each page into bytes, and OnImageAquire to raise ImageAcquired with those bytes. Two scanners
 * are equal when their runtime type, Name and DeviceId all match.
 */
using System;
using System.Drawing;
using Drarodex.ScannerLibrary.Utilities;

namespace Drarodex.ScannerLibrary
{
	/// <summary>
	/// スキャナーの基底クラス。
	/// このクラスを継承して実装する。
	/// </summary>
	public abstract class Scanner
	{
		protected Scanner(ScannerManager mgr, int id, string name)
		{
			Manager = mgr;
			DeviceId = id;
			Name = name;
			ScannerType = mgr.Configuration.GetScannerType(name);
			Parameters = mgr.Configuration.GetParameters(name);
		}
		/// <summary>
		/// 設定値を読み込む。
		/// </summary>
		protected void ReloadParameters()
		{
			// ReloadConfig has to run first so that both lookups below read the new configuration.
			// Type and parameters are then resolved again by the same Name.
			Manager.ReloadConfig();
			ScannerType = Manager.Configuration.GetScannerType(Name);
			Parameters = Manager.Configuration.GetParameters(Name);
		}
		/// <summary>
		/// マネージャー。
		/// </summary>
		protected ScannerManager Manager
		{
			get;
			private set;
		}
		/// <summary>
		/// スキャナー名。
		/// </summary>
		public string Name
		{
			get;
			private set;
		}
		/// <summary>
		/// ID。
		/// </summary>
		public int DeviceId
		{
			get;
			private set;
		}
		/// <summary>
		/// 種類。
		/// </summary>
		public ScannerType ScannerType
		{
			get;
			private set;
		}
		/// <summary>
		/// コネクテッドか。
		/// </summary>
		public abstract bool IsOnline
		{
			get;
		}
		/// <summary>
		/// キャリブレーションが必要か。
		/// </summary>
		public abstract bool NeedsCalibration
		{
			get;
		}

		/// <summary>
		/// パラメータ。
		/// </summary>
		public ScanningParameters Parameters
		{
			get;
			private set;
		}
		public abstract void Connect();
		public abstract void Disconnect();
		public event EventHandler<ImageAcquiredEventArgs> ImageAcquired;
		protected void OnImageAquire(int index, byte[] image, RawParameters param)
		{
			// The delegate is copied to a local so that a handler removed between the null check
			// and the call cannot leave it null.
			EventHandler<ImageAcquiredEventArgs> e = ImageAcquired;
			if (e != null)
			{
				// When the parameters carry no format, the reported format is Jfif. This is the
				// same fallback Encode uses, so the bytes and the reported format agree.
				e(this, new ImageAcquiredEventArgs(index, image, (ImageFormat)(param.ImageFormat ?? (int)ImageFormat.Jfif)));
			}
		}
		/// <summary>
		/// スキャンし始める。
		/// </summary>
		public abstract int Scan();
		/// <summary>
		/// Calibrationを実行する。普通Calibrationは自動実行されるが onlineプロパティが NeedCalibration を返す場合は明示的に呼ぶこと。
		/// </summary>
		public abstract void Calibrate();
		protected byte[] Encode(Image image, RawParameters param)
		{
			// Returns null rather than an empty array when either input is missing. A caller that
			// passes the result on can therefore deliver a null image.
			if (image == null || param == null)
				return null;

			ImageFormat format = (ImageFormat)(param.ImageFormat ?? (int)ImageFormat.Jfif);
			// A missing quality falls back to 80, the default of JpegQualityRange.
			int quality = (param.JpegQuality ?? JpegQualityRange.DefaultValue);
			return ImageUtils.EncodeImage(image, format, quality);
		}

		/// <summary>
		/// Value ranges for the scan settings. Of these, only JpegQualityRange is read in this
		/// class, through its DefaultValue in Encode.
		/// </summary>
		protected static readonly ValueRange<int> ResolutionRange = new ValueRange<int>(0, int.MaxValue, 400);
		protected static readonly ValueRange<int> ContrastRange = new ValueRange<int>(-100, 100, 0);
		protected static readonly ValueRange<int> JpegQualityRange = new ValueRange<int>(0, 100, 80);
		protected static readonly ValueRange<int> BrightnessRange = new ValueRange<int>(-100, 100, 0);
		protected static readonly ValueRange<int> GammaRange = new ValueRange<int>(1, 99, 10);
		protected static readonly ValueRange<int> HighlightRange = new ValueRange<int>(1, 255, 255);
		protected static readonly ValueRange<int> ShadowRange = new ValueRange<int>(0, 254, 0);
		public override string ToString()
		{
			return Name ?? string.Empty;
		}
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (object.ReferenceEquals(this, obj))
				return true;
			// The exact runtime type must match, so instances of two different subclasses are
			// never equal, even with the same name and id.
			if (obj.GetType() != this.GetType())
				return false;
			var other = (Scanner)obj;
			return object.Equals(this.Name, other.Name) && object.Equals(this.DeviceId, other.DeviceId);
		}
		public override int GetHashCode()
		{
			// Uses the same two fields as Equals, so equal scanners give equal hashes.
			return Name.GetHashCode() ^ DeviceId.GetHashCode();
		}
	}
}
