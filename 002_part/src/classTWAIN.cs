using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// The TWAIN DLL's public class: opens TWAIN, lists and opens sources, sets capabilities and
/// acquires pages, through Module1's wrappers and classCapability's codes.
/// </summary>
public static unsafe class classTWAIN
{
	static readonly classCapability capability = new classCapability();
	const ushort CAP_FEEDERENABLED = 0x1002, CAP_DUPLEXENABLED = 0x1013;

	public static readonly int TWAS_NONE = capability.value_AUTOSIZE_NONE();
	public static readonly int TWAS_AUTO = capability.value_AUTOSIZE_AUTO();
	public static readonly int TWNF_NONE = capability.value_NOISEFILTER_NONE();
	public static readonly int TWNF_AUTO = capability.value_NOISEFILTER_AUTO();
	public static readonly int TWIF_NONE = capability.value_IMAGEFILTER_NONE();
	public static readonly int TWIF_AUTO = capability.value_IMAGEFILTER_AUTO();

	/// <summary>Opens the DSM under the parent window; 0 on success, else the TWAIN return code.</summary>
	public static int Initialization(IntPtr parent)
	{
		return Module1.InitializeTwain(null, (HWND__*)parent);
	}

	/// <summary>The ANSI name of source index (0-based), or IntPtr.Zero past the last one.</summary>
	public static IntPtr GetDataSourceName(int index)
	{
		return (IntPtr)Module1.GetDataSourceName(null, index);
	}

	/// <summary>Opens source n, numbered from 1 in list order.</summary>
	public static bool StartTWAIN(int n)
	{
		return Module1.StartTwain(null, n);
	}

	public static bool ScanEnable(bool dialog)
	{
		return Module1.ScanEnable(dialog);
	}

	public static bool ScanGetImage(bool adf)
	{
		return Module1.ScanGetImage(adf);
	}

	/// <summary>
	/// The page of the last transfer as a Bitmap, or the built-in error picture when no page came
	/// back. The page stays in memory: the three arguments are not used here.
	/// </summary>
	public static Image GetImage(string fileName, int left, int top)
	{
		byte* dib = (byte*)Module1.GetInfoHeaderPointer();
		if (dib == null)
			return ErrorImage();
		int headerSize = *(int*)dib, width = *(int*)(dib + 4), height = *(int*)(dib + 8);
		int bitCount = *(ushort*)(dib + 14), colorsUsed = *(int*)(dib + 32);
		int colors = colorsUsed != 0 ? colorsUsed : (bitCount <= 8 ? 1 << bitCount : 0);
		int offset = headerSize + colors * 4;
		int size = offset + (width * bitCount + 31) / 32 * 4 * Math.Abs(height);
		byte[] file = new byte[14 + size];
		file[0] = (byte)'B';
		file[1] = (byte)'M';
		BitConverter.GetBytes(file.Length).CopyTo(file, 2);
		BitConverter.GetBytes(14 + offset).CopyTo(file, 10);
		Marshal.Copy((IntPtr)dib, file, 14, size);
		using (var stream = new MemoryStream(file))
		using (var page = new Bitmap(stream))
			return new Bitmap(page);
	}

	static Image ErrorImage()
	{
		using (var stream = typeof(classTWAIN).Assembly.GetManifestResourceStream("error.png"))
		using (var loaded = new Bitmap(stream))
			return new Bitmap(loaded);
	}

	public static void BitMapUnLockImage()
	{
		Module1.UnlockTwainImage(null);
	}

	/// <summary>True while the source has more transfers pending.</summary>
	public static bool GetPendingStatus()
	{
		return Module1.IsPendingStatus(null);
	}

	public static bool ScanDisable()
	{
		return Module1.ScanDisable();
	}

	public static void CloseScan()
	{
		Module1.CloseScan(null);
	}

	public static void Exit()
	{
		Module1.ExitTwain(null);
	}

	/// <summary>Keeps the scanner type (1 for CanonDR, else 0) as the TWAIN app's set value.</summary>
	public static void Set_ScannerType(int scannerType)
	{
		Module1.SetTwainValue(null, scannerType);
	}

	static bool SetBool(int func, bool value)
	{
		return Module1.SetFunctionValue(null, func, capability.TYPE_BOOL, value, 0, 0);
	}

	static bool SetInt(int func, int value)
	{
		return Module1.SetFunctionValue(null, func, capability.TYPE_INTEGER, false, value, 0);
	}

	static bool SetFloat(int func, float value)
	{
		return Module1.SetFunctionValue(null, func, capability.TYPE_FLOAT, false, 0, value);
	}

	public static bool Set_TW_PixelType(int value) { return SetInt(capability.func_ICAP_PIXELTYPE(), value); }

	public static bool Set_TW_XResolution(float value) { return SetFloat(capability.func_ICAP_XRESOLUTION(), value); }

	public static bool Set_TW_YResolution(float value) { return SetFloat(capability.func_ICAP_YRESOLUTION(), value); }

	public static bool Set_TW_AutoSize(int value) { return SetInt(capability.func_ICAP_AUTOSIZE(), value); }

	public static bool Set_TW_AutomaticedSkew(bool value) { return SetBool(capability.func_ICAP_AUTOMATICDESKEW(), value); }

	public static bool Set_TW_AutomaticRotate(bool value) { return SetBool(capability.func_ICAP_AUTOMATICROTATE(), value); }

	public static bool Set_TW_NoiseFilter(int value) { return SetInt(capability.func_ICAP_NOISEFILTER(), value); }

	public static bool Set_TW_ImageFilter(int value) { return SetInt(capability.func_ICAP_IMAGEFILTER(), value); }

	public static bool Set_TW_AutoBright(bool value) { return SetBool(capability.func_ICAP_AUTOBRIGHT(), value); }

	public static bool Set_TW_Contrast(float value) { return SetFloat(capability.func_ICAP_CONTRAST(), value); }

	public static bool Set_TW_JpegQuality(int value) { return SetInt(capability.func_ICAP_JPEGQUALITY(), value); }

	/// <summary>0 disables the feeder; any other mode (1, or 3 with prefetch) enables it.</summary>
	public static bool Set_TW_AutoFeeder(int value) { return SetBool(CAP_FEEDERENABLED, value != 0); }

	public static bool Set_TW_Duplex(bool value) { return SetBool(CAP_DUPLEXENABLED, value); }

	public static bool Set_TW_Indicators(bool value) { return SetBool(capability.func_CAP_INDICATORS(), value); }

	public static bool Set_TW_Bright(float value) { return SetFloat(capability.func_ICAP_BRIGHTNESS(), value); }
}
