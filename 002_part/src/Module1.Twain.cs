using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// The TWAIN application globals and functions that Module1's wrappers call, over Module1's helpers
/// (SendDsmMessage, TWAINSetFunction, DSMCallback, ReleaseImageMemory, GetIdentity). This process is
/// 64-bit: the source pointer at TwainApp+1224 and the image pointer at +1036 are 8 bytes, so the
/// source list is kept here instead of in the 32-bit vector at +1228, and nothing is written at +1040.
/// </summary>
internal partial class Module1
{
	const uint DG_CONTROL = 1, DG_IMAGE = 2;
	const ushort DAT_CAPABILITY = 1, DAT_IDENTITY = 3, DAT_PARENT = 4, DAT_PENDINGXFERS = 5, DAT_STATUS = 8,
		DAT_USERINTERFACE = 9, DAT_CALLBACK = 0x12, DAT_IMAGENATIVEXFER = 0x104;
	const ushort MSG_GET = 1, MSG_GETFIRST = 4, MSG_GETNEXT = 5, MSG_SET = 6, MSG_RESET = 7, MSG_XFERREADY = 0x101,
		MSG_OPENDSM = 0x301, MSG_CLOSEDSM = 0x302, MSG_OPENDS = 0x401, MSG_CLOSEDS = 0x402, MSG_DISABLEDS = 0x501,
		MSG_ENABLEDS = 0x502, MSG_ENDXFER = 0x701, MSG_REGISTER_CALLBACK = 0x902;
	const ushort TWRC_SUCCESS = 0, TWRC_FAILURE = 1, TWRC_CHECKSTATUS = 2, TWRC_XFERDONE = 6;
	const ushort TWTY_UINT16 = 4, TWTY_FIX32 = 7, TWON_ONEVALUE = 5;
	const ushort CAP_SUPPORTEDCAPS = 0x1005, ICAP_BITDEPTH = 0x112B;

	internal static unsafe TwainApp* g_pTWAINApp;
	internal static unsafe HINSTANCE__* gpDSM;
	internal static unsafe void* gpDSM_Entry;
	internal static ushort gDSMessage;
	internal static bool pendingStatus;
	internal static unsafe byte* FileNamePath;
	internal static unsafe S_COMMAND* work_command;
	internal static ushort CommandLength;

	unsafe delegate ushort DSMCallbackProc(TW_IDENTITY* pOrigin, TW_IDENTITY* pDest, uint dg, ushort dat, ushort msg, void* pData);

	static readonly unsafe DSMCallbackProc callbackProc = DSMCallback;
	static readonly List<IntPtr> sources = new List<IntPtr>();
	static readonly classCapability capability = new classCapability();
	static readonly Dictionary<ushort, IntPtr> capNames = new Dictionary<ushort, IntPtr>();
	static IntPtr parentWindow;

	[DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
	internal static extern unsafe ushort _DSM_Entry(TW_IDENTITY* pOrigin, TW_IDENTITY* pDest, uint dg, ushort dat, ushort msg, void* pData);

	[DllImport("twain_32.dll", EntryPoint = "DSM_MemAllocate")]
	internal static extern uint _DSM_Alloc(uint size);

	[DllImport("twain_32.dll", EntryPoint = "DSM_MemLock")]
	internal static extern unsafe void* _DSM_LockMemory(uint handle);

	[DllImport("twain_32.dll", EntryPoint = "DSM_MemUnlock")]
	internal static extern void _DSM_UnlockMemory(int handle);

	[DllImport("twain_32.dll", EntryPoint = "DSM_MemFree")]
	internal static extern void _DSM_Free(int handle);

	static unsafe TW_IDENTITY** CurrentSource
	{
		get { return (TW_IDENTITY**)((nint)g_pTWAINApp + 1224); }
	}

	/// <summary>Prints a return code with the condition code that the source or the DSM reports.</summary>
	internal static unsafe void PrintTwainError(ushort rc)
	{
		TW_STATUS status = default(TW_STATUS);
		ushort got = SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_STATUS, MSG_GET, &status);
		Console.Error.WriteLine("TWAIN error: return code " + rc + (got == TWRC_SUCCESS ? ", condition code " + status.ConditionCode : ""));
	}

	/// <summary>The capability's name as classCapability's func_ methods give it, as a C string.</summary>
	internal static unsafe sbyte* convertICAP_toString(ushort cap)
	{
		IntPtr name;
		if (!capNames.TryGetValue(cap, out name))
		{
			string text = "";
			foreach (MethodInfo m in typeof(classCapability).GetMethods())
				if (m.Name.StartsWith("func_") && (ushort)m.Invoke(capability, null) == cap)
					text = m.Name.Substring(5);
			capNames[cap] = name = Marshal.StringToHGlobalAnsi(text);
		}
		return (sbyte*)name;
	}

	/// <summary>Opens the DSM with the parent window and lists its sources. Returns the TWAIN return code.</summary>
	internal static unsafe int TWAINInitialization(HWND__* parent)
	{
		if (g_pTWAINApp == null)
		{
			g_pTWAINApp = (TwainApp*)Marshal.AllocHGlobal(sizeof(TwainApp));
			for (int i = 0; i < sizeof(TwainApp); i++)
				((byte*)g_pTWAINApp)[i] = 0;
		}
		TW_IDENTITY* app = GetIdentity(g_pTWAINApp);
		app->Version.MajorNum = 1;
		app->ProtocolMajor = 1;
		app->ProtocolMinor = 9;
		app->SupportedGroups = DG_CONTROL | DG_IMAGE;
		byte* productName = (byte*)&app->ProductName;
		byte[] name = System.Text.Encoding.ASCII.GetBytes("twain_dll");
		Marshal.Copy(name, 0, (IntPtr)productName, name.Length);

		parentWindow = (IntPtr)parent;
		IntPtr hwnd = parentWindow;
		ushort rc = SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_PARENT, MSG_OPENDSM, &hwnd);
		if (rc != TWRC_SUCCESS)
			return rc;

		foreach (IntPtr source in sources)
			Marshal.FreeHGlobal(source);
		sources.Clear();
		TW_IDENTITY found;
		for (rc = SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_IDENTITY, MSG_GETFIRST, &found); rc == TWRC_SUCCESS;
			 rc = SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_IDENTITY, MSG_GETNEXT, &found))
		{
			IntPtr copy = Marshal.AllocHGlobal(sizeof(TW_IDENTITY));
			*(TW_IDENTITY*)copy = found;
			sources.Add(copy);
		}
		return TWRC_SUCCESS;
	}

	/// <summary>The product name of the source at index (0-based, in the DSM's order), or null past the end.</summary>
	internal static unsafe byte* TWAINGetDataSourceName(int index)
	{
		if (index < 0 || index >= sources.Count)
			return null;
		return (byte*)&((TW_IDENTITY*)sources[index])->ProductName;
	}

	/// <summary>Opens source n (1-based, in list order) and registers DSMCallback with it.</summary>
	internal static unsafe bool TWAINStartTWAIN(int n)
	{
		if (n < 1 || n > sources.Count)
			return false;
		TWAINCloseScan();
		TW_IDENTITY* source = (TW_IDENTITY*)sources[n - 1];
		ushort rc = SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_IDENTITY, MSG_OPENDS, source);
		if (rc != TWRC_SUCCESS)
		{
			PrintTwainError(rc);
			return false;
		}
		*CurrentSource = source;
		gDSMessage = 0;
		pendingStatus = false;
		TW_CALLBACK callback = new TW_CALLBACK { CallBackProc = Marshal.GetFunctionPointerForDelegate(callbackProc) };
		SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_CALLBACK, MSG_REGISTER_CALLBACK, &callback);
		return true;
	}

	/// <summary>Enables the open source, with its own dialog when asked.</summary>
	internal static unsafe bool TWAINEnable(bool dialog)
	{
		gDSMessage = 0;
		TW_USERINTERFACE ui = new TW_USERINTERFACE { ShowUI = (ushort)(dialog ? 1 : 0), hParent = (uint)(long)parentWindow };
		ushort rc = SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_USERINTERFACE, MSG_ENABLEDS, &ui);
		if (rc != TWRC_SUCCESS && rc != TWRC_CHECKSTATUS)
		{
			PrintTwainError(rc);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Waits for the transfer-ready message that DSMCallback stores, takes one native transfer (handle
	/// at +1032, locked DIB at +1036) and ends it, keeping pendingStatus from the pending count. The
	/// feeder flag does not change the transfer here.
	/// </summary>
	internal static unsafe bool TWAINGetImage(bool adf)
	{
		*(void**)((nint)g_pTWAINApp + 1036) = null;
		for (int waited = 0; gDSMessage != MSG_XFERREADY && waited < 2000; waited += 10)
			Thread.Sleep(10);
		if (gDSMessage != MSG_XFERREADY)
			return false;

		uint handle = 0;
		ushort rc = SendDsmMessage(g_pTWAINApp, DG_IMAGE, DAT_IMAGENATIVEXFER, MSG_GET, &handle);
		if (rc == TWRC_XFERDONE)
		{
			*(uint*)((nint)g_pTWAINApp + 1032) = handle;
			*(void**)((nint)g_pTWAINApp + 1036) = _DSM_LockMemory(handle);
		}
		else
		{
			PrintTwainError(rc);
		}
		TW_PENDINGXFERS pending = default(TW_PENDINGXFERS);
		SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_PENDINGXFERS, MSG_ENDXFER, &pending);
		pendingStatus = pending.Count != 0;
		if (!pendingStatus)
			gDSMessage = 0;
		return rc == TWRC_XFERDONE;
	}

	internal static unsafe bool TWAINDisable()
	{
		TW_USERINTERFACE ui = default(TW_USERINTERFACE);
		ushort rc = SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_USERINTERFACE, MSG_DISABLEDS, &ui);
		gDSMessage = 0;
		return rc == TWRC_SUCCESS;
	}

	/// <summary>Closes the open source, if any.</summary>
	internal static unsafe void TWAINCloseScan()
	{
		TW_IDENTITY* source = *CurrentSource;
		if (source == null)
			return;
		*CurrentSource = null;
		SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_IDENTITY, MSG_CLOSEDS, source);
	}

	/// <summary>Closes the source and the DSM.</summary>
	internal static unsafe void TWAINExit()
	{
		if (g_pTWAINApp == null)
			return;
		TWAINCloseScan();
		IntPtr hwnd = parentWindow;
		SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_PARENT, MSG_CLOSEDSM, &hwnd);
		unLoadDSMLib();
	}

	/// <summary>
	/// Sets one capability through a one-value container: bools through TWAINSetFunction, ints as
	/// TW_UINT16, floats as TW_FIX32. A refusal returns false.
	/// </summary>
	internal static unsafe bool TWAINSetFunctionValue(int func, int type, bool boolData, int intData, float floatData)
	{
		uint handle = _DSM_Alloc((uint)sizeof(TW_ONEVALUE));
		if (handle == 0)
			return false;
		TW_CAPABILITY cap = new TW_CAPABILITY { Cap = (ushort)func, ConType = TWON_ONEVALUE, hContainer = handle };
		TW_ONEVALUE* value = (TW_ONEVALUE*)_DSM_LockMemory(handle);
		ushort rc = TWRC_FAILURE;
		if (type == capability.TYPE_BOOL)
		{
			rc = TWAINSetFunction(value, &cap, (ushort)func, boolData);
		}
		else if (type == capability.TYPE_INTEGER || type == capability.TYPE_FLOAT)
		{
			if (type == capability.TYPE_INTEGER)
			{
				value->ItemType = TWTY_UINT16;
				value->Item = (ushort)intData;
			}
			else
			{
				int fixedPoint = (int)Math.Round(floatData * 65536.0);
				TW_FIX32 fix = new TW_FIX32 { Whole = (short)(fixedPoint >> 16), Frac = (ushort)fixedPoint };
				value->ItemType = TWTY_FIX32;
				value->Item = *(uint*)&fix;
			}
			rc = SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_CAPABILITY, MSG_SET, &cap);
			if (rc != TWRC_SUCCESS)
				PrintTwainError(rc);
		}
		_DSM_UnlockMemory((int)handle);
		_DSM_Free((int)handle);
		return rc == TWRC_SUCCESS;
	}

	/// <summary>Sets every command of work_command[0..CommandLength); false if any is refused.</summary>
	internal static unsafe bool TWAINSetArrayFunctionValue()
	{
		bool ok = true;
		for (int i = 0; i < CommandLength; i++)
			ok &= TWAINSetFunctionValue(work_command[i].Func, work_command[i].Type, work_command[i].BoolData, work_command[i].IntData, work_command[i].FloatData);
		return ok;
	}

	internal static bool TWAINSetMinimumFunction(bool indicator, float resolution, int bitDepth)
	{
		return TWAINSetFunctionValue(capability.func_CAP_INDICATORS(), capability.TYPE_BOOL, indicator, 0, 0)
			& TWAINSetFunctionValue(capability.func_ICAP_XRESOLUTION(), capability.TYPE_FLOAT, false, 0, resolution)
			& TWAINSetFunctionValue(capability.func_ICAP_YRESOLUTION(), capability.TYPE_FLOAT, false, 0, resolution)
			& TWAINSetFunctionValue(ICAP_BITDEPTH, capability.TYPE_INTEGER, false, bitDepth, 0);
	}

	internal static bool TWAINStartScan(bool adf, bool dialog)
	{
		return TWAINEnable(dialog) && TWAINGetImage(adf);
	}

	/// <summary>Drops the transfers still pending in the feeder.</summary>
	internal static unsafe bool TWAINADFCancel()
	{
		TW_PENDINGXFERS pending = default(TW_PENDINGXFERS);
		ushort rc = SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_PENDINGXFERS, MSG_RESET, &pending);
		pendingStatus = pending.Count != 0;
		return rc == TWRC_SUCCESS;
	}

	/// <summary>The locked container of the source's supported capabilities, or null when it gives none.</summary>
	internal static unsafe void* TWAINListCaps()
	{
		TW_CAPABILITY cap = new TW_CAPABILITY { Cap = CAP_SUPPORTEDCAPS };
		if (SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_CAPABILITY, MSG_GET, &cap) != TWRC_SUCCESS || cap.hContainer == 0)
			return null;
		return _DSM_LockMemory(cap.hContainer);
	}
}
