// Stand-in for the C++/CLI runtime members that the decompiled Module1 start-up and exit code
// names (the CRT's module bookkeeping). It is not that runtime: plain fields and the plainest
// bodies; nothing in a job calls them.
using System;
using System.Collections.Generic;

internal partial class Module1
{
	internal static uint __native_dllmain_reason = uint.MaxValue;
	internal static uint __native_vcclrit_reason = uint.MaxValue;
	internal static __enative_startup_state __native_startup_state;
	internal static int DomainRefCount;
	internal static bool ProcessStartupDone;
	internal static bool DomainStartupDone;
	internal static bool NativeInitDone;
	internal static uint ExitListSize;
	internal static unsafe delegate*<void>* OnExitBegin;
	internal static unsafe delegate*<void>* OnExitEnd;
	private static object handleLock;
	private static readonly List<IntPtr> exitCallbacks = new List<IntPtr>();

	internal static object GetHandleLock() { return handleLock; }

	internal static void SetHandleLock(object value) { handleLock = value; }

	internal static void ClearHandleLock() { handleLock = null; }

	internal static unsafe int _atexit_m(delegate*<void> function)
	{
		exitCallbacks.Add((IntPtr)function);
		return 0;
	}

	internal static unsafe void _exit_callback()
	{
		for (int i = exitCallbacks.Count - 1; i >= 0; i--)
			((delegate*<void>)exitCallbacks[i])();
		exitCallbacks.Clear();
	}

	internal static void _app_exit_callback() { _exit_callback(); }

	internal static void ModuleExitCallback() { }

	internal static void UninitializeProcess() { ProcessStartupDone = false; }

	internal static unsafe void InitializeDomain(CrtImplementationDetails.LanguageSupport* languageSupport) { DomainStartupDone = true; }

	internal static void InitDefaultDomain() { }

	internal static bool CheckProcessStartup() { return ProcessStartupDone; }

	internal static bool CheckDomainStartup() { return DomainStartupDone; }

	internal static unsafe void DestroyAtlModule(ATL.CAtlModule* module) { }

	internal static unsafe void DestroyTwainModule(ATL.CAtlDllModuleT* module) { }
}
