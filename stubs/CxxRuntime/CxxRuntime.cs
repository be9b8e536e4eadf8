// Stand-in for the C++/CLI runtime, MFC, ATL, C++ std and Win32 pieces that the decompiled
// Module1 (002) names. It is not that runtime: the types are opaque declarations, used only through
// pointers, and the members are the plainest ones the module start-up and exit code refers to.
// Nothing in a job starts them (under Mono the module start-up code would not run).
using System;

namespace std
{
	internal struct exception { }
	internal struct logic_error { }
	internal struct ios_base { }
}

namespace CrtImplementationDetails
{
	internal struct LanguageSupport { }
	internal class ThisModule { }
	internal static class Progress
	{
		internal enum State { Uninitialized, Started, Initialized }
	}
}

namespace ATL
{
	internal struct CAtlModule { }
	internal struct CComBSTR { }
	internal struct CComCriticalSection { }
	internal struct _ATL_CATMAP_ENTRY { }
	internal struct _ATL_MODULE70 { }
	internal struct _ATL_REGMAP_ENTRY { }
	internal struct CAtlDllModuleT { }
	internal struct CAtlModuleT { }
}

internal struct NativeString { }
internal struct NativeStreamBuffer { }
internal struct NativeStreamPos { }
internal struct NativeStreamState { }
internal struct NativeStreamWrapper { }
internal struct NativeLocale { }
internal struct NativeVector { }
internal struct NativeAllocation { }
internal struct NativePair { }
internal struct GcHandleHolder { }
internal struct PostDllMain { }
internal struct PostRawDllMain { }
internal struct HINSTANCE__ { }
internal struct HWND__ { }
internal struct tagMSG { }
internal struct _GUID { }
internal struct IUnknown { }
internal struct ITypeLib { }
internal struct IRegistrar { }
internal struct _RTL_CRITICAL_SECTION { }
internal struct _EXCEPTION_POINTERS { }
internal struct _s__ThrowInfo { }
internal struct _iobuf { }
internal struct CWinApp { }
internal struct CObject { }
internal struct CArchive { }
internal struct CDumpContext { }
internal struct ClibTWAINApp { }
internal struct ClibTWAINModule { }
internal struct CTiffWriter { }
internal enum __enative_startup_state { }
