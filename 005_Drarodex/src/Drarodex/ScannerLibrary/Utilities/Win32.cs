/*
 * Lists the descriptions of imaging devices through SetupAPI. Both public methods open a device
 * information set over all classes and walk it by index until enumeration fails. They keep entries
 * whose Class property is "Image", ignoring case, and return each non-empty DeviceDesc. The two
 * differ only in DIGCF.PRESENT. Any exception yields an empty list, and the set is released in
 * finally. The imports name no CharSet, so strings marshal as ANSI.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace Drarodex.ScannerLibrary.Utilities
{
	/// <summary>
	/// Win32に関するユーティリティ。
	/// </summary>
	internal static class Win32
	{
		#region "SetupAPI.dll" wrapper

		[DllImport("SetupAPI")]
		private static extern IntPtr SetupDiGetClassDevs(
			/*LPGUID*/ IntPtr ClassGuid, // __in, optional
			/*LPTSTR*/ string Enumerator, // __in, optional
			/*HWND*/ IntPtr hwndParent, // _in, optional
			uint Flags // __in	
		);
		[DllImport("SetupAPI")]
		private static extern bool SetupDiEnumDeviceInfo(
			IntPtr /*HDEVINFO*/ DeviceInfoSet,
			int /*DWORD*/ MemberIndex,
			ref SP_DEVINFO_DATA /*PSP_DEVINFO_DATA*/ DeviceInfoData);
		[DllImport("SetupAPI")]
		private static extern bool SetupDiGetDeviceRegistryProperty(
			IntPtr /*HDEVINFO*/ DeviceInfoSet,
			ref SP_DEVINFO_DATA /*PSP_DEVINFO_DATA*/ DeviceInfoData,
			int /*DWORD*/ Property,
			IntPtr /*PDWORD*/ PropertyRegDataType,
			System.Text.StringBuilder /*PBYTE*/ PropertyBuffer,
			int /*DWORD*/ PropertyBufferSize,
			ref int /*PDWORD*/ RequiredSize
		);
		[DllImport("SetupAPI")]
		private static extern bool SetupDiDestroyDeviceInfoList(IntPtr /*HDEVINFO*/ DeviceInfoSet);


		/// <summary>
		/// 最後のエラーを取得する。
		/// </summary>
		/// <returns></returns>
		[DllImport("Kernel32")]
		private static extern int /*DWORD*/ GetLastError();

		
		#endregion "SetupAPI.dll" wrapper

		/// <summary>
		/// インストールされているスキャナー情報を取得する。
		/// </summary>
		/// <returns></returns>
		public static List<string> GetInstalledImagingDevices()
		{
			IntPtr hDevInfo = IntPtr.Zero;
			try
			{
				var dest = new List<string>();

				// With no class GUID and no PRESENT flag, devices that are installed but not
				// attached are listed too.
				hDevInfo = SetupDiGetClassDevs(IntPtr.Zero, null, IntPtr.Zero, (uint)(DIGCF.ALLCLASSES | DIGCF.FUNCTIONCLASS));
				if (hDevInfo == new IntPtr(Constants.INVALID_HANDLE_VALUE))
				{
					// invalid
					return dest;
				}
				// The loop has no end test of its own. It stops when SetupDiEnumDeviceInfo reports
				// no device at the index.
				for (int index = 0; ; ++index)
				{
					// cbSize must hold the structure's size before each call, so a fresh structure
					// is built for every index.
					SP_DEVINFO_DATA devInfo = new SP_DEVINFO_DATA() { cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA)) };
					if (!SetupDiEnumDeviceInfo(hDevInfo, index, ref devInfo))
					{
						GetLastError();
						// 情報なし
						break;
					}
					string clazz = GetDeviceRegistryPropertyString(hDevInfo, ref devInfo, SPDRP.CLASS);
					// A device whose Class cannot be read gives null here and is skipped.
					if (string.Equals(clazz, "Image", StringComparison.OrdinalIgnoreCase))
					{
						string deviceDesc = GetDeviceRegistryPropertyString(hDevInfo, ref devInfo, SPDRP.DEVICEDESC);
						if (!string.IsNullOrEmpty(deviceDesc))
						{
							dest.Add(deviceDesc);
						}
					}
				}
				return dest;
			}
			catch (Exception)
			{
				// Any failure during enumeration discards the partial results and returns an empty
				// list.
				return new List<string>();
			}
			finally
			{
				// Releases the set whenever a handle was obtained, including after an exception.
				if (hDevInfo != IntPtr.Zero)
				{
					SetupDiDestroyDeviceInfoList(hDevInfo);
				}
			}
		}
		/// <summary>
		/// 接続されているスキャナー情報を取得する。
		/// </summary>
		/// <returns></returns>
		public static List<string> GetConnectedImagingDevices()
		{
			IntPtr hDevInfo = IntPtr.Zero;
			try
			{
				var dest = new List<string>();

				// Adding PRESENT limits this list to devices attached now. Apart from that flag,
				// this method does the same work as GetInstalledImagingDevices.
				hDevInfo = SetupDiGetClassDevs(IntPtr.Zero, null, IntPtr.Zero, (uint)(DIGCF.ALLCLASSES | DIGCF.PRESENT | DIGCF.FUNCTIONCLASS));
				if (hDevInfo == new IntPtr(Constants.INVALID_HANDLE_VALUE))
				{
					// invalid
					return dest;
				}
				for (int index = 0; ; ++index)
				{
					SP_DEVINFO_DATA devInfo = new SP_DEVINFO_DATA() { cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA)) };
					if (!SetupDiEnumDeviceInfo(hDevInfo, index, ref devInfo))
					{
						GetLastError();
						// 情報なし
						break;
					}
					string clazz = GetDeviceRegistryPropertyString(hDevInfo, ref devInfo, SPDRP.CLASS);
					if (string.Equals(clazz, "Image", StringComparison.OrdinalIgnoreCase))
					{
						string deviceDesc = GetDeviceRegistryPropertyString(hDevInfo, ref devInfo, SPDRP.DEVICEDESC);
						if (!string.IsNullOrEmpty(deviceDesc))
						{
							dest.Add(deviceDesc);
						}
					}
				}
				return dest;
			}
			catch (Exception)
			{
				return new List<string>();
			}
			finally
			{
				if (hDevInfo != IntPtr.Zero)
				{
					SetupDiDestroyDeviceInfoList(hDevInfo);
				}
			}
		}
		/// <summary>
		/// デバイスレジストリ情報を取得する。
		/// </summary>
		/// <param name="DeviceInfoSet"></param>
		/// <param name="DeviceInfoData"></param>
		/// <param name="Property"></param>
		/// <returns></returns>
		private static string GetDeviceRegistryPropertyString(
			IntPtr /*HDEVINFO*/ DeviceInfoSet,
			ref SP_DEVINFO_DATA /*PSP_DEVINFO_DATA*/ DeviceInfoData,
			int /*DWORD*/ Property
			)
		{
			int size = 0;
			// The first call passes no buffer and a zero size only to learn the required size. Its
			// false result is expected and ignored.
			SetupDiGetDeviceRegistryProperty(DeviceInfoSet, ref DeviceInfoData, Property, IntPtr.Zero, null, 0, ref size);
			// The buffer is sized from the reported size and filled by the second call. If that
			// call fails, null is returned instead of a partial string.
			var sb = new StringBuilder(size);

			bool ret = SetupDiGetDeviceRegistryProperty(DeviceInfoSet, ref DeviceInfoData, Property, IntPtr.Zero, sb, size, ref size);
			if (!ret)
			{
				return null;
			}
			return sb.ToString();
		}
	}
}
