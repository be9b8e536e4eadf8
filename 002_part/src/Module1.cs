/*
 * Wraps native code for a TWAIN scanning component: P/Invoke bindings into the C and C++ runtimes,
 * MFC, ATL, COM and Win32; helpers that read and write native structures at fixed byte offsets;
 * and thin forwarders that hand ClibTWAINApp requests to TWAIN* routines working on the global
 * g_pTWAINApp. Each getcurrent overload locks a capability's memory handle, reads it and unlocks
 * it within one call. The rest keeps module start-up and shut-down state: a GC handle holding the
 * failure message for the step in progress, a domain reference count that exit code decrements, a
 * lock object counted by InitRefCount, and encoded on-exit lists. InitLanguageSupport must run
 * before the handle is set or read, and the exit lists are allocated only after EnsureInitialized
 * has created the lock.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these statics at a fixed address, so native code can
	/// hold pointers to them. A nonzero value means the exit sequence in OnDomainUnload has already
	/// been claimed. Interlocked.Exchange sets it to 1 so only the first caller runs that sequence,
	/// and ResetExitCallbackFlag returns it to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitCallbackFlag;

	/// <summary>
	/// Start-up progress for the application stage; here it is only written, back to Uninitialized,
	/// by ResetProgressStateApp.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State ProgressStateApp;

	/// <summary>
	/// Only cleared to false here, by ResetShutdownFlag.
	/// </summary>
	[FixedAddressValueType]
	internal static bool ShutdownFlag;

	/// <summary>
	/// Progress for the per-domain stage; ResetProgressStateDomain sets it back to Uninitialized.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State ProgressStateDomain;

	/// <summary>
	/// OnDomainUnload does nothing while this is 0, so the exit sequence runs only after a nonzero
	/// depth has been recorded; ResetExitCallbackDepth zeroes it.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitCallbackDepth;

	/// <summary>
	/// Progress for the load stage, reset by ResetProgressStateLoad.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State ProgressStateLoad;

	/// <summary>
	/// Progress for the unload stage, reset by ResetProgressStateUnload.
	/// </summary>
	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress.State ProgressStateUnload;

	/// <summary>
	/// Capacity, in entries, of the per-domain exit list. _initatexit_app_domain sets it to 32 for
	/// its 128-byte block, which is 4 bytes per function pointer.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Start of the per-domain exit list. It is stored as the value returned by _encode_pointer
	/// rather than as a raw address, so it must go through _decode_pointer before use.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// End of the used part of the per-domain list. Right after initialization it equals the begin
	/// value, which marks the list as empty.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value. GetHandleValue turns it back into a GCHandle only when it is non-null,
	/// and EnsureHandleTarget nulls it when it first creates the lock.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* ModuleHandlePointer;

	/// <summary>
	/// Number of outstanding EnsureHandleTarget calls; DecrementInitCount clears the lock when it
	/// falls back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int InitRefCount;

	/// <summary>
	/// Every binding below sets SetLastError, so Marshal.GetLastWin32Error reflects the call. The
	/// ThisCall bindings receive the native object pointer as their first argument.
	/// </summary>
	[DllImport("msvcp90.dll", EntryPoint = "??5std@@YAAAV?$basic_istream@DU?$char_traits@D@std@@@0@AAV10@AAD@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeString* StreamShift(NativeString* p0, NativeString* p1);

	[DllImport("msvcp90.dll", EntryPoint = "??6std@@YAAAV?$basic_ostream@DU?$char_traits@D@std@@@0@AAV10@D@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void StringFree(NativeString* p0);

	[DllImport("msvcr90.dll", EntryPoint = "?what@exception@std@@UBEPBDXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* StringCStr(NativeString* p0);

	[DllImport("msvcr90.dll", EntryPoint = "??4exception@std@@QAEAAV01@ABV01@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.exception* ExceptionConstruct(std.exception* p0, std.exception* p1);

	[DllImport("msvcr90.dll", EntryPoint = "_CrtDbgBreak", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FreeBlock(void* p0);

	[DllImport("msvcr90.dll", EntryPoint = "??3@YAXPAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* p0);

	[DllImport("msvcr90.dll", EntryPoint = "??1exception@std@@UAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ExceptionFree(std.exception* p0);

	/// <summary>
	/// The string getcurrent overloads call this with the destination size (34, 66, 130 or 256) as
	/// the limit. A source longer than the limit makes strcpy_s fail rather than truncate.
	/// </summary>
	[DllImport("msvcr90.dll", EntryPoint = "strcpy_s", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int strcpy_s(sbyte* p0, uint p1, sbyte* p2);

	[DllImport("msvcp90.dll", EntryPoint = "?eof@ios_base@std@@QBE_NXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool StreamGood(std.ios_base* p0);

	[DllImport("msvcp90.dll", EntryPoint = "??6std@@YAAAV?$basic_ostream@DU?$char_traits@D@std@@@0@AAV10@P6AAAV01@AAV10@@Z@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeString* StreamShift(NativeString* p0);

	[DllImport("msvcp90.dll", EntryPoint = "??6std@@YAAAV?$basic_ostream@DU?$char_traits@D@std@@@0@AAV10@ABV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@0@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeString* StreamInsertString(NativeString* p0, NativeString* p1);

	[DllImport("msvcp90.dll", EntryPoint = "?append@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV12@PBDI@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeStreamBuffer* BufferAppend(NativeStreamBuffer* p0, sbyte* p1, int p2);

	[DllImport("msvcp90.dll", EntryPoint = "?append@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV12@ABV12@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeStreamBuffer* BufferAppendString(NativeStreamBuffer* p0, NativeStreamPos p1);

	[DllImport("msvcp90.dll", EntryPoint = "?read@?$basic_istream@DU?$char_traits@D@std@@@std@@QAEAAV12@PADH@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeLocale* LocaleRead(NativeLocale* p0, int p1);

	[DllImport("msvcp90.dll", EntryPoint = "?eof@?$basic_istream@DU?$char_traits@D@std@@@std@@QBE_NXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool LocaleEof(NativeLocale* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?write@?$basic_ostream@DU?$char_traits@D@std@@@std@@QAEAAV12@PBDH@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void LocaleWrite(NativeLocale* p0, sbyte* p1, int p2, int p3);

	[DllImport("msvcp90.dll", EntryPoint = "?flush@?$basic_ostream@DU?$char_traits@D@std@@@std@@QAEAAV12@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void LocaleFlush(NativeLocale* p0);

	[DllImport("msvcr90.dll", EntryPoint = "??2@YAPAXI@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* AllocateMemory(uint p0);

	[DllImport("mfc90.dll", EntryPoint = "AfxThrowInvalidArgException", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void AfxThrowInvalidArgException();

	[DllImport("kernel32.dll", EntryPoint = "DeleteCriticalSection", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[DllImport("msvcr90.dll", EntryPoint = "puts", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int WriteLine(sbyte* p0);

	/// <summary>
	/// GetPathFileNameStart steps through the path with CharNextW instead of incrementing the
	/// pointer, so the system decides where the next character starts.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "CharNextW", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* CharNextW(char* p0);

	[DllImport("oleaut32.dll", EntryPoint = "SysFreeString", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SysFreeString(char* p0);

	[DllImport("mfc90.dll", EntryPoint = "AfxThrowMemoryException", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void AfxThrowMemoryException();

	/// <summary>
	/// Wrapped by InitCriticalSectionSafe, which turns one structured exception from this call into
	/// an HRESULT.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "InitializeCriticalSection", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[DllImport("kernel32.dll", EntryPoint = "GetModuleHandleW", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe HINSTANCE__* GetModuleHandleW(char* p0);

	[DllImport("mfc90.dll", EntryPoint = "?InitInstance@CWinApp@@UAEHXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe CWinApp* AppInitialize(CWinApp* p0, sbyte* p1);

	[DllImport("mfc90.dll", EntryPoint = "?Run@CWinApp@@UAEHXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int AppExitCode(CWinApp* p0);

	[DllImport("mfc90.dll", EntryPoint = "?ExitInstance@CWinApp@@UAEHXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int AppRunCode(CWinApp* p0);

	[DllImport("mfc90.dll", EntryPoint = "?exit@CWinApp@@QAEXXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void AppTerminate(CWinApp* p0);

	[DllImport("msvcr90.dll", EntryPoint = "free", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void FreeMemory(void* p0);

	/// <summary>
	/// InterlockedDecrement and InterlockedIncrement return the counter value after the change;
	/// AddModuleRef and ReleaseModuleRef pass that value through.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "InterlockedDecrement", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int InterlockedDecrement(int* p0);

	[DllImport("kernel32.dll", EntryPoint = "InterlockedIncrement", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int InterlockedIncrement(int* p0);

	[DllImport("ole32.dll", EntryPoint = "CoCreateInstance", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CoCreateInstance(_GUID* p0, IUnknown* p1, uint p2, _GUID* p3, void** p4);

	[DllImport("atl90.dll", EntryPoint = "AtlLoadTypeLib", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int AtlLoadTypeLib(HINSTANCE__* p0, char* p1, char** p2, ITypeLib** p3);

	[DllImport("atl90.dll", EntryPoint = "AtlCallTermFunc", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void AtlCallTermFunc(ATL._ATL_MODULE70* p0);

	[DllImport("atl90.dll", EntryPoint = "AtlGetPerUserRegistration", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int AtlGetPerUserRegistration(bool* p0);

	[DllImport("atl90.dll", EntryPoint = "AtlRegisterClassCategoriesHelper", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int AtlRegisterClassCategoriesHelper(_GUID* p0, ATL._ATL_CATMAP_ENTRY* p1, int p2);

	[DllImport("msvcr90.dll", EntryPoint = "wcsncpy_s", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CopyWideStringSafe(char* p0, uint p1, char* p2, uint p3);

	[DllImport("oleaut32.dll", EntryPoint = "SysStringLen", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint SysStringLen(char* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?length@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEIXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint CStringLength(sbyte* p0);

	[DllImport("msvcr90.dll", EntryPoint = "_wmkdir", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool PointerEquals(int* p0, int* p1);

	[DllImport("msvcp90.dll", EntryPoint = "?good@ios_base@std@@QBE_NXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int StreamRdstate(std.ios_base* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?rdstate@ios_base@std@@QBEHXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int StreamState(std.ios_base* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?clear@ios_base@std@@QAEXH@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int StreamState(std.ios_base* p0, int p1);

	[DllImport("msvcp90.dll", EntryPoint = "?clear@?$basic_ios@DU?$char_traits@D@std@@@std@@QAEXH_N@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void StreamSetFlag(NativeStreamState* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	[DllImport("msvcp90.dll", EntryPoint = "?fail@ios_base@std@@QBE_NXZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeStreamWrapper* StreamBufferGet(NativeStreamState* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?substr@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBE?AV12@II@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeStreamBuffer* StreamRefresh(NativeStreamBuffer* p0);

	[DllImport("msvcp90.dll", EntryPoint = "??4?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV01@D@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int StreamPutChar(NativeStreamWrapper* p0, sbyte p1);

	[DllImport("msvcp90.dll", EntryPoint = "?setstate@ios_base@std@@QAEXH@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void StreamDispose(NativeStreamWrapper* p0);

	[DllImport("msvcp90.dll", EntryPoint = "?erase@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV12@II@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void StreamClose(NativeStreamWrapper* p0);

	[DllImport("msvcp90.dll", EntryPoint = "??1?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeStreamBuffer* StreamRdbuf(NativeStreamState* p0);

	[DllImport("msvcp90.dll", EntryPoint = "??1?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void StreamBufferFree(NativeStreamBuffer* p0);

	[DllImport("msvcp90.dll", EntryPoint = "??0?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAE@ABV012@@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int StreamWrite(NativeStreamWrapper* p0, sbyte* p1, int p2);

	[DllImport("msvcp90.dll", EntryPoint = "??1_Init@ios_base@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte StreamGetChar(NativeStreamState* p0);

	[DllImport("msvcr90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool IsLoaderReady();

	[DllImport("kernel32.dll", EntryPoint = "GlobalUnlock", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GlobalUnlock(void* p0);

	[DllImport("kernel32.dll", EntryPoint = "GlobalLock", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* GlobalLock(void* p0);

	[DllImport("kernel32.dll", EntryPoint = "GlobalFree", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* GlobalFree(void* p0);

	[DllImport("kernel32.dll", EntryPoint = "GlobalAlloc", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* GlobalAlloc(uint p0, uint p1);

	/// <summary>
	/// unLoadDSMLib releases the loaded manager library through this call and then forgets the
	/// handle.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "FreeLibrary", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int FreeLibrary(HINSTANCE__* p0);

	[DllImport("kernel32.dll", EntryPoint = "GetModuleFileNameW", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint GetModuleFileNameW(HINSTANCE__* p0, char* p1, uint p2);

	[DllImport("kernel32.dll", EntryPoint = "LoadLibraryA", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe HINSTANCE__* LoadLibraryA(sbyte* p0);

	[DllImport("msvcr90.dll", EntryPoint = "__CxxUnregisterExceptionObject", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("msvcr90.dll", EntryPoint = "__CxxQueryExceptionSize", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();

	[DllImport("msvcr90.dll", EntryPoint = "__CxxDetectRethrow", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxDetectRethrow(void* p0);

	[DllImport("msvcr90.dll", EntryPoint = "__CxxRegisterExceptionObject", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("msvcr90.dll", EntryPoint = "__CxxExceptionFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[DllImport("kernel32.dll", EntryPoint = "SetThreadLocale", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int SetThreadLocale(uint p0);

	[DllImport("kernel32.dll", EntryPoint = "GetThreadLocale", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetThreadLocale();

	[DllImport("atl90.dll", EntryPoint = "AtlSetPerUserRegistration", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int AtlSetPerUserRegistration([MarshalAs(UnmanagedType.U1)] bool p0);

	[DllImport("msvcr90.dll", EntryPoint = "_wcsnicmp", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CompareWideStringNoCase(char* p0, char* p1, uint p2);

	[DllImport("atl90.dll", EntryPoint = "AtlCreateRegistrar", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int AtlCreateRegistrar(IRegistrar** p0);

	[DllImport("atl90.dll", EntryPoint = "AtlUpdateRegistryFromResourceD", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int AtlUpdateRegistryFromResourceD(HINSTANCE__* p0, char* p1, int p2, ATL._ATL_REGMAP_ENTRY* p3, IRegistrar* p4);

	[DllImport("msvcr90.dll", EntryPoint = "__iob_func", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe _iobuf* __iob_func();

	[DllImport("kernel32.dll", EntryPoint = "GetConsoleWindow", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe HWND__* GetConsoleWindow();

	[DllImport("user32.dll", EntryPoint = "DispatchMessageA", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int DispatchMessageA(tagMSG* p0);

	[DllImport("user32.dll", EntryPoint = "TranslateMessage", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int TranslateMessage(tagMSG* p0);

	[DllImport("user32.dll", EntryPoint = "GetMessageA", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int GetMessageA(tagMSG* p0, HWND__* p1, uint p2, uint p3);

	[DllImport("msvcp90.dll", EntryPoint = "?write@?$basic_ostream@DU?$char_traits@D@std@@@std@@QAEAAV12@PBD@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeString* StreamShift(NativeString* p0, sbyte* p1);

	[DllImport("msvcp90.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeString* StreamPut(NativeString* p0, sbyte* p1);

	[DllImport("msvcp90.dll", EntryPoint = "?write@?$basic_ostream@DU?$char_traits@D@std@@@std@@QAEAAV12@D@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe NativeString* StreamPut(NativeString* p0, sbyte p1);

	[DllImport("msvcr90.dll", EntryPoint = "_invalid_parameter_noinfo", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _invalid_parameter_noinfo();

	[DllImport("msvcr90.dll", EntryPoint = "_CxxThrowException", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("msvcr90.dll", EntryPoint = "??0exception@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.exception* ExceptionConstruct(std.exception* p0);

	[DllImport("msvcr90.dll", EntryPoint = "??0exception@std@@QAE@ABQBD@Z", SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.exception* ExceptionConstruct(std.exception* p0, sbyte** p1);

	[DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* LocalFree(void* p0);

	[DllImport("kernel32.dll", EntryPoint = "FormatMessageA", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint FormatMessageA(uint p0, void* p1, uint p2, uint p3, sbyte* p4, uint p5, sbyte** p6);

	[DllImport("kernel32.dll", EntryPoint = "GetLastError", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetLastError();

	[DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int WinVerifyTrust(HWND__* p0, _GUID* p1, void* p2);

	/// <summary>
	/// Declared with no DllImport and an unmanaged implementation, so the call goes to native code
	/// inside this module. InitPostDllMain calls it with reason 1 and ExitPostDllMain with reason
	/// 0.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int InternalDllMain(HINSTANCE__* p0, uint p1, void* p2);

	[DllImport("mfc90.dll", EntryPoint = "AfxIsModuleDll", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int AfxIsModuleDll();

	[DllImport("mfc90.dll", EntryPoint = "AfxGetInstanceHandleHelper", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe HINSTANCE__* AfxGetInstanceHandleHelper();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int RawDllMain(HINSTANCE__* p0, uint p1, void* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _getFiberPtrId();

	[DllImport("msvcr90.dll", EntryPoint = "_amsg_exit", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();

	[DllImport("kernel32.dll", EntryPoint = "Sleep", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint p0);

	[DllImport("msvcp90.dll", EntryPoint = "?raise@?$basic_ios@DU?$char_traits@D@std@@@std@@MAEXXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string p0, Exception p1);

	[DllImport("msvcp90.dll", EntryPoint = "?raise@?$basic_ios@DU?$char_traits@D@std@@@std@@MAEXXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string p0);

	[DllImport("msvcp90.dll", EntryPoint = "?_Xweak@std@@YAXXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ReportUnhandled();

	[DllImport("msvcp90.dll", EntryPoint = "?_Throw_C_error@std@@YAXH@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ChainExceptions(Exception p0, Exception p1);

	[DllImport("msvcp90.dll", EntryPoint = "?set_constraint_handler_s@std@@YAP6AXPBD1PAXH@ZP6AX01H0@Z@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void RegisterUnloadHandler(EventHandler p0);

	[DllImport("msvcr90.dll", EntryPoint = "_cexit", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _cexit();

	[DllImport("msvcr90.dll", EntryPoint = "__FrameUnwindFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("msvcr90.dll", EntryPoint = "terminate", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void terminate();

	/// <summary>
	/// _initatexit_m and _initatexit_app_domain pass each newly allocated exit-list block through
	/// this before storing it; _decode_pointer reverses the encoding.
	/// </summary>
	[DllImport("msvcr90.dll", EntryPoint = "_encode_pointer", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encode_pointer(void* p0);

	[DllImport("msvcr90.dll", EntryPoint = "_decode_pointer", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _decode_pointer(void* p0);

	[DllImport("msvcr90.dll", EntryPoint = "_encoded_null", SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encoded_null();

	/// <summary>
	/// Takes the string object embedded 12 bytes into the error and returns whatever StringCStr
	/// yields for it; nothing is copied here.
	/// </summary>
	internal static unsafe sbyte* GetExceptionMessage(std.logic_error* error)
	{
		return StringCStr((NativeString*)((nint)error + 12));
	}

	/// <summary>
	/// The fixed-point value is a signed 16-bit whole part at offset 0 plus an unsigned 16-bit
	/// fraction at offset 2, scaled by 1/65536 (1.52587890625E-05). Example: whole 2 with fraction
	/// 32768 gives 2 + 0.5 = 2.5. Whole -1 with fraction 32768 gives -0.5, because the fraction is
	/// always added. The fraction is rounded to float before the sum.
	/// </summary>
	internal static unsafe float FIX32ToFloat(TW_FIX32* _fix32)
	{
		return (float)((double)(float)((uint)(*(ushort*)((nint)_fix32 + 2)) * 1.52587890625E-05) + (double)(*(short*)_fix32));
	}

	/// <summary>
	/// Reads the current signed 16-bit value of a capability. The container handle comes from
	/// offset 4 and the container kind from offset 2. The method returns false and leaves *val
	/// untouched in three cases: handle 0, a kind other than enumeration code 4 or TWON_ONEVALUE,
	/// or an item-type code other than 1. Each branch unlocks the handle it locked before
	/// returning.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool getcurrent(TW_CAPABILITY* pCap, short* val)
	{
		uint hContainer;
		bool found = false;
		hContainer = (uint)(*(int*)((nint)pCap + 4));
		// A zero handle means the capability carries no container, so the method skips straight to
		// returning false.
		if (0u != hContainer)
		{
			TW_ENUMERATION_INT16* enumeration;
			ushort conType = *(ushort*)((nint)pCap + 2);
			if (4 == conType)
			{
				enumeration = (TW_ENUMERATION_INT16*)_DSM_LockMemory(hContainer);
				// The item-type code is the first ushort of the locked container. The
				// enumeration's current index is the int at offset 6, and items start at offset
				// 14, two bytes each. Example: index 3 reads the short at offset 14 + 3*2 = 20.
				if (1 == *(ushort*)enumeration)
				{
					*val = *(short*)(*(int*)((nint)enumeration + 6) * 2 + (nint)enumeration + 14);
					found = true;
				}
				// Unlocks using the handle re-read from the capability, which is the same value
				// that was locked.
				_DSM_UnlockMemory(*(int*)((nint)pCap + 4));
			}
			else if (TWON_ONEVALUE == conType)
			{
				TW_ONEVALUE_INT16* oneValue = (TW_ONEVALUE_INT16*)_DSM_LockMemory(hContainer);
				// In the one-value form the item sits directly after the 2-byte type code, at
				// offset 2.
				if (1 == *(ushort*)oneValue)
				{
					*val = *(short*)((nint)oneValue + 2);
					found = true;
				}
				_DSM_UnlockMemory(*(int*)((nint)pCap + 4));
			}
		}
		return found;
	}

	/// <summary>
	/// Follows the same handle and container rules as the short overload, but the item-type code
	/// must equal TWTY_UINT16.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool getcurrent(TW_CAPABILITY* pCap, ushort* val)
	{
		TW_ENUMERATION_UINT16* enumeration;
		uint hContainer;
		bool found = false;
		hContainer = (uint)(*(int*)((nint)pCap + 4));
		if (0u != hContainer)
		{
			TW_ONEVALUE* oneValue;
			ushort conType = *(ushort*)((nint)pCap + 2);
			if (4 == conType)
			{
				enumeration = (TW_ENUMERATION_UINT16*)_DSM_LockMemory(hContainer);
				if (TWTY_UINT16 == *(ushort*)enumeration)
				{
					*val = *(ushort*)(*(int*)((nint)enumeration + 6) * 2 + (nint)enumeration + 14);
					found = true;
				}
				_DSM_UnlockMemory(*(int*)((nint)pCap + 4));
			}
			else if (TWON_ONEVALUE == conType)
			{
				oneValue = (TW_ONEVALUE*)_DSM_LockMemory(hContainer);
				// The one-value item is read as a 32-bit int and only its low 16 bits are stored.
				// Example: 0x00010190 stores 0x0190, which is 400.
				if (TWTY_UINT16 == *(ushort*)oneValue)
				{
					*(short*)val = (short)(*(int*)((nint)oneValue + 2));
					found = true;
				}
				_DSM_UnlockMemory(*(int*)((nint)pCap + 4));
			}
		}
		return found;
	}

	/// <summary>
	/// Copies the current 34-byte string item when the item-type code is 9. In all other cases it
	/// returns false without touching the buffer, and the handle is unlocked on both container
	/// paths.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool getcurrent(TW_CAPABILITY* pCap, StrBuffer32* val)
	{
		uint hContainer;
		bool found = false;
		hContainer = (uint)(*(int*)((nint)pCap + 4));
		if (0u != hContainer)
		{
			TW_ONEVALUE_STR32* oneValue;
			ushort conType = *(ushort*)((nint)pCap + 2);
			if (4 == conType)
			{
				TW_ENUMERATION_STR32* enumeration = (TW_ENUMERATION_STR32*)_DSM_LockMemory(hContainer);
				// Enumeration items are 34 bytes apart starting at offset 14, so current index 2
				// is copied from offset 14 + 2*34 = 82.
				if (9 == *(ushort*)enumeration)
				{
					strcpy_s((sbyte*)val, 34u, (sbyte*)((nint)enumeration + *(int*)((nint)enumeration + 6) * 34 + 14));
					found = true;
				}
				_DSM_UnlockMemory(*(int*)((nint)pCap + 4));
			}
			else if (TWON_ONEVALUE == conType)
			{
				oneValue = (TW_ONEVALUE_STR32*)_DSM_LockMemory(hContainer);
				if (9 == *(ushort*)oneValue)
				{
					strcpy_s((sbyte*)val, 34u, (sbyte*)((nint)oneValue + 2));
					found = true;
				}
				_DSM_UnlockMemory(*(int*)((nint)pCap + 4));
			}
		}
		return found;
	}

	/// <summary>
	/// Works like the 34-byte overload, with item-type code 10 and a 66-byte item and buffer; index
	/// 2 is copied from offset 14 + 2*66 = 146.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool getcurrent(TW_CAPABILITY* pCap, StrBuffer64* val)
	{
		uint hContainer;
		bool found = false;
		hContainer = (uint)(*(int*)((nint)pCap + 4));
		if (0u != hContainer)
		{
			TW_ONEVALUE_STR64* oneValue;
			ushort conType = *(ushort*)((nint)pCap + 2);
			if (4 == conType)
			{
				TW_ENUMERATION_STR64* enumeration = (TW_ENUMERATION_STR64*)_DSM_LockMemory(hContainer);
				if (10 == *(ushort*)enumeration)
				{
					strcpy_s((sbyte*)val, 66u, (sbyte*)((nint)enumeration + *(int*)((nint)enumeration + 6) * 66 + 14));
					found = true;
				}
				_DSM_UnlockMemory(*(int*)((nint)pCap + 4));
			}
			else if (TWON_ONEVALUE == conType)
			{
				oneValue = (TW_ONEVALUE_STR64*)_DSM_LockMemory(hContainer);
				if (10 == *(ushort*)oneValue)
				{
					strcpy_s((sbyte*)val, 66u, (sbyte*)((nint)oneValue + 2));
					found = true;
				}
				_DSM_UnlockMemory(*(int*)((nint)pCap + 4));
			}
		}
		return found;
	}

	/// <summary>
	/// Item-type code 11 with 130-byte items and buffer; index 2 is copied from offset 14 + 260 =
	/// 274.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool getcurrent(TW_CAPABILITY* pCap, StrBuffer128* val)
	{
		uint hContainer;
		bool found = false;
		hContainer = (uint)(*(int*)((nint)pCap + 4));
		if (0u != hContainer)
		{
			TW_ONEVALUE_STR128* oneValue;
			ushort conType = *(ushort*)((nint)pCap + 2);
			if (4 == conType)
			{
				TW_ENUMERATION_STR128* enumeration = (TW_ENUMERATION_STR128*)_DSM_LockMemory(hContainer);
				if (11 == *(ushort*)enumeration)
				{
					strcpy_s((sbyte*)val, 130u, (sbyte*)((nint)enumeration + *(int*)((nint)enumeration + 6) * 130 + 14));
					found = true;
				}
				_DSM_UnlockMemory(*(int*)((nint)pCap + 4));
			}
			else if (TWON_ONEVALUE == conType)
			{
				oneValue = (TW_ONEVALUE_STR128*)_DSM_LockMemory(hContainer);
				if (11 == *(ushort*)oneValue)
				{
					strcpy_s((sbyte*)val, 130u, (sbyte*)((nint)oneValue + 2));
					found = true;
				}
				_DSM_UnlockMemory(*(int*)((nint)pCap + 4));
			}
		}
		return found;
	}

	/// <summary>
	/// Item-type code 12 with 256-byte items and buffer; index 1 is copied from offset 14 + 256 =
	/// 270.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool getcurrent(TW_CAPABILITY* pCap, StrBuffer255* val)
	{
		uint hContainer;
		bool found = false;
		hContainer = (uint)(*(int*)((nint)pCap + 4));
		if (0u != hContainer)
		{
			TW_ONEVALUE_STR255* oneValue;
			ushort conType = *(ushort*)((nint)pCap + 2);
			if (4 == conType)
			{
				TW_ENUMERATION_STR255* enumeration = (TW_ENUMERATION_STR255*)_DSM_LockMemory(hContainer);
				if (12 == *(ushort*)enumeration)
				{
					strcpy_s((sbyte*)val, 256u, (sbyte*)((nint)enumeration + *(int*)((nint)enumeration + 6) * 256 + 14));
					found = true;
				}
				_DSM_UnlockMemory(*(int*)((nint)pCap + 4));
			}
			else if (TWON_ONEVALUE == conType)
			{
				oneValue = (TW_ONEVALUE_STR255*)_DSM_LockMemory(hContainer);
				if (12 == *(ushort*)oneValue)
				{
					strcpy_s((sbyte*)val, 256u, (sbyte*)((nint)oneValue + 2));
					found = true;
				}
				_DSM_UnlockMemory(*(int*)((nint)pCap + 4));
			}
		}
		return found;
	}

	/// <summary>
	/// Stores the pair as two ints at offsets 36 and 40 of the writer. Nothing is validated, so a
	/// zero denominator is stored as given.
	/// </summary>
	internal static unsafe void SetTiffNumerator(CTiffWriter* writer, int _numerator, int _denominator)
	{
		*(int*)((nint)writer + 36) = _numerator;
		*(int*)((nint)writer + 40) = _denominator;
	}

	/// <summary>
	/// Same pattern as SetTiffNumerator but at offsets 44 and 48, with the arguments in the same
	/// numerator-then-denominator order.
	/// </summary>
	internal static unsafe void SetTiffDenominator(CTiffWriter* writer, int _numerator, int _denominator)
	{
		*(int*)((nint)writer + 44) = _numerator;
		*(int*)((nint)writer + 48) = _denominator;
	}

	/// <summary>
	/// Compares the GUIDs as 16 raw bytes. It returns 0 at the first differing byte and 1 only if
	/// all 16 match. Byte order inside the fields does not matter, because both sides are read the
	/// same way.
	/// </summary>
	internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
	{
		byte* first = (byte*)rguid1;
		byte* second = (byte*)rguid2;
		for (uint index = 0u; index < 16u; index++)
		{
			if (first[index] != second[index])
			{
				return 0;
			}
		}
		return 1;
	}

	/// <summary>
	/// Returns 0 when InitializeCriticalSection completes. The filter maps one structured exception
	/// code from that call to a failure HRESULT, and any other exception propagates to the caller.
	/// </summary>
	internal static unsafe int InitCriticalSectionSafe(ATL.CComCriticalSection* criticalSection)
	{
		int hr = -2147467259;
		try
		{
			InitializeCriticalSection((_RTL_CRITICAL_SECTION*)criticalSection);
			hr = 0;
		}
		catch when (Marshal.GetExceptionCode() == -1073741801)
		{
			hr = -2147024882;
		}
		return hr;
	}

	/// <summary>
	/// Frees the BSTR held in the first field; the field keeps its old pointer value afterwards.
	/// </summary>
	internal static unsafe void ReleaseBstr(ATL.CComBSTR* bstr)
	{
		SysFreeString(*(char**)bstr);
	}

	internal static int _AfxInitManaged()
	{
		return 0;
	}

	internal static unsafe void SerializeObject(CObject* obj, CArchive* archive)
	{
	}

	internal static unsafe void DisposeObject(CObject* obj)
	{
	}

	internal static unsafe void DumpObject(CObject* obj, CDumpContext* dumpContext)
	{
	}

	/// <summary>
	/// Adds ModuleExitCallback to the list served by _atexit_m so it runs during exit processing.
	/// </summary>
	internal static unsafe void RegisterExitHandler()
	{
		_atexit_m((delegate*<void>)(&ModuleExitCallback));
	}

	/// <summary>
	/// Forwards to DestroyAtlModule; ReleaseAtlModuleT does the same for the templated module type.
	/// </summary>
	internal static unsafe void ReleaseModule(ATL.CAtlModule* module)
	{
		DestroyAtlModule(module);
	}

	/// <summary>
	/// Atomically increments the int at offset 8 and returns the count after the increment: a count
	/// of 1 becomes 2, and 2 is returned.
	/// </summary>
	internal static unsafe int AddModuleRef(ATL.CAtlModule* module)
	{
		return InterlockedIncrement((int*)((nint)module + 8));
	}

	/// <summary>
	/// Atomically decrements the same counter and returns the new value, so 0 means the last
	/// reference was released.
	/// </summary>
	internal static unsafe int ReleaseModuleRef(ATL.CAtlModule* module)
	{
		return InterlockedDecrement((int*)((nint)module + 8));
	}

	/// <summary>
	/// A plain read of the counter with no synchronization; another thread may change it right
	/// after.
	/// </summary>
	internal static unsafe int GetModuleRefCount(ATL.CAtlModule* module)
	{
		return *(int*)((nint)module + 8);
	}

	/// <summary>
	/// Returns the UTF-16 index where the file name begins, just after the last backslash (92),
	/// slash (47) or colon (58). Example: "C:\dir\a.tif" has ':' at 1, '\' at 2 and '\' at 6, so
	/// the result is 7. Null and empty input give 0, and a path ending in a separator gives its
	/// full length.
	/// </summary>
	internal static unsafe uint GetPathFileNameStart(char* lpszPathName)
	{
		if (lpszPathName == null)
		{
			return 0u;
		}
		char* next, current;
		ushort ch;
		char* fileName = lpszPathName;
		current = lpszPathName;
		if (*(ushort*)lpszPathName != 0)
		{
			do
			{
				next = CharNextW(current);
				ch = *(ushort*)current;
				if (ch == 92 || ch == 47 || ch == 58)
				{
					fileName = next;
				}
				current = next;
			}
			while (*(ushort*)next != 0);
		}
		// Halves the byte distance between the two pointers to count 2-byte characters: 14 bytes
		// becomes 7.
		return (uint)(int)((nint)fileName - (nint)lpszPathName >> 1);
	}

	/// <summary>
	/// Reinterprets the module as an ATL DLL module and destroys it through DestroyTwainModule.
	/// </summary>
	internal static unsafe void ReleaseTwainModule(ClibTWAINModule* module)
	{
		DestroyTwainModule((ATL.CAtlDllModuleT*)module);
	}

	internal static unsafe void ReleaseTwainApp(ClibTWAINApp* app)
	{
		AppTerminate((CWinApp*)app);
	}

	internal static unsafe int TwainAppInitialize(ClibTWAINApp* app)
	{
		return AppExitCode((CWinApp*)app);
	}

	internal static unsafe int TwainAppRun(ClibTWAINApp* app)
	{
		return AppRunCode((CWinApp*)app);
	}

	/// <summary>
	/// The app argument is not used; the result is the static FileNamePath returned by
	/// TWAINGetFilePointer. Every forwarder from here to SetTwainValue likewise ignores its
	/// ClibTWAINApp argument and calls a routine that takes no app.
	/// </summary>
	internal static unsafe byte* GetTwainFilePointer(ClibTWAINApp* app)
	{
		return TWAINGetFilePointer();
	}

	/// <summary>
	/// Returns the pointer stored at offset 1036 of g_pTWAINApp. After UnlockTwainImage this is
	/// null, because ReleaseImageMemory zeroes that field.
	/// </summary>
	internal static unsafe void* GetInfoHeaderPointer()
	{
		return TWAINGetInfoHeaderPointer();
	}

	/// <summary>
	/// Unlike the info header, this returns the address of offset 1040 inside g_pTWAINApp itself,
	/// so the result points into the global app object rather than being loaded from it.
	/// </summary>
	internal static unsafe void* GetFileHeaderPointer()
	{
		return TWAINGetFileHeaderPointer();
	}

	/// <summary>
	/// Goes through ReleaseImageMemory, so GetInfoHeaderPointer returns null afterwards.
	/// </summary>
	internal static unsafe void UnlockTwainImage(ClibTWAINApp* app)
	{
		TWAINUnLockImage();
	}

	internal static unsafe int InitializeTwain(ClibTWAINApp* app, HWND__* parent)
	{
		return TWAINInitialization(parent);
	}

	internal static unsafe byte* GetDataSourceName(ClibTWAINApp* app, int index)
	{
		return TWAINGetDataSourceName(index);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StartTwain(ClibTWAINApp* app, int m_nIndex)
	{
		return TWAINStartTWAIN(m_nIndex);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StartScan(ClibTWAINApp* app, [MarshalAs(UnmanagedType.U1)] bool adf, [MarshalAs(UnmanagedType.U1)] bool dialog)
	{
		return TWAINStartScan(adf, dialog);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ScanEnable([MarshalAs(UnmanagedType.U1)] bool dialog)
	{
		return TWAINEnable(dialog);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ScanGetImage([MarshalAs(UnmanagedType.U1)] bool adf)
	{
		return TWAINGetImage(adf);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ScanDisable()
	{
		return TWAINDisable();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CancelAdf(ClibTWAINApp* app)
	{
		return TWAINADFCancel();
	}

	internal static unsafe void CloseScan(ClibTWAINApp* app)
	{
		TWAINCloseScan();
	}

	internal static unsafe void ExitTwain(ClibTWAINApp* app)
	{
		TWAINExit();
	}

	internal static unsafe void* ListCaps(ClibTWAINApp* app)
	{
		return TWAINListCaps();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetMinimumFunction(ClibTWAINApp* app, [MarshalAs(UnmanagedType.U1)] bool indicator, float resolution, int bitDepth)
	{
		return TWAINSetMinimumFunction(indicator, resolution, bitDepth);
	}

	/// <summary>
	/// TWAINSetArrayFunctionValue takes no arguments, so the command array and count reach it
	/// through the statics work_command and CommandLength. Both keep their values after return.
	/// Length is cut to 16 bits: 70000 is stored as 4464.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetArrayFunctionValue(ClibTWAINApp* app, S_COMMAND* arrayCommand, int Length)
	{
		work_command = arrayCommand;
		CommandLength = (ushort)Length;
		return TWAINSetArrayFunctionValue();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetFunctionValue(ClibTWAINApp* app, int func, int type, [MarshalAs(UnmanagedType.U1)] bool boolData, int intData, float floatData)
	{
		return TWAINSetFunctionValue(func, type, boolData, intData, floatData);
	}

	/// <summary>
	/// Returns the static pendingStatus; the app argument is not read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsPendingStatus(ClibTWAINApp* app)
	{
		return pendingStatus;
	}

	/// <summary>
	/// The capability id is truncated to 16 bits before conversion, so 65537 is looked up as 1.
	/// </summary>
	internal static unsafe byte* ConvertIcapToString(ClibTWAINApp* app, int func)
	{
		return (byte*)convertICAP_toString((ushort)func);
	}

	/// <summary>
	/// Writes the value into offset 1060 of the global g_pTWAINApp, not of the app argument, and
	/// always reports true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetTwainValue(ClibTWAINApp* app, int v_set_value)
	{
		*(int*)((nint)g_pTWAINApp + 1060) = v_set_value;
		return true;
	}

	internal static unsafe void ReleaseAtlModuleT(ATL.CAtlModuleT* module)
	{
		DestroyAtlModule((ATL.CAtlModule*)module);
	}

	/// <summary>
	/// Frees the library only when one is loaded, then nulls the handle and the entry pointer
	/// together. A second call therefore does nothing, and the old entry point is not kept.
	/// </summary>
	internal static unsafe void unLoadDSMLib()
	{
		if (gpDSM != null)
		{
			FreeLibrary(gpDSM);
			gpDSM = null;
			gpDSM_Entry = null;
		}
	}

	/// <summary>
	/// Handles a notification from the data source manager. It answers 1 unless the origin is
	/// non-null and its first int matches that of the current source from GetIdentityAt(-1). For a
	/// matching origin, messages 0 and 257 to 259 are saved in gDSMessage and answered with 0. Any
	/// other message, such as 256 or 260, returns 1 and leaves gDSMessage unchanged.
	/// </summary>
	internal static unsafe ushort DSMCallback(TW_IDENTITY* _pOrigin, TW_IDENTITY* _pDest, uint _DG, ushort _DAT, ushort _MSG, void* _pData)
	{
		int message;
		ushort result = 0;
		if (_pOrigin != null)
		{
			TW_IDENTITY* source = GetIdentityAt(g_pTWAINApp, -1);
			// Only the first 4 bytes of the two identities are compared.
			if (*(int*)_pOrigin == *(int*)source)
			{
				message = _MSG;
				if (message != 0 && (message <= 256 || message > 259))
				{
					result = 1;
				}
				else
				{
					gDSMessage = _MSG;
				}
				return result;
			}
		}
		return 1;
	}

	internal static unsafe byte* TWAINGetFilePointer()
	{
		return FileNamePath;
	}

	internal static unsafe void* TWAINGetInfoHeaderPointer()
	{
		return *(void**)((nint)g_pTWAINApp + 1036);
	}

	internal static unsafe void* TWAINGetFileHeaderPointer()
	{
		return (void*)((nint)g_pTWAINApp + 1040);
	}

	internal static unsafe void TWAINUnLockImage()
	{
		ReleaseImageMemory(g_pTWAINApp);
	}

	/// <summary>
	/// Sets a boolean capability to 0 or 1 with MSG_SET. The one-value gets item-type code 6 and
	/// the value at offset 2; the capability gets Func and container code 5. The capability's
	/// container handle at offset 4 is not written here, so the data source receives whatever
	/// handle the caller placed there. A non-success code is printed through PrintTwainError and
	/// returned unchanged.
	/// </summary>
	internal static unsafe ushort TWAINSetFunction(TW_ONEVALUE* ptwOneValue, TW_CAPABILITY* ptwCapability, ushort Func, [MarshalAs(UnmanagedType.U1)] bool Value)
	{
		*(short*)ptwOneValue = 6;
		int item;
		if (!Value)
		{
			item = 0;
		}
		else
		{
			item = 1;
		}
		ushort rc;
		*(int*)((nint)ptwOneValue + 2) = item;
		*(short*)ptwCapability = (short)Func;
		*(short*)((nint)ptwCapability + 2) = 5;
		rc = SendDsmMessage(g_pTWAINApp, DG_CONTROL, DAT_CAPABILITY, MSG_SET, ptwCapability);
		if (rc != TWRC_SUCCESS)
		{
			PrintTwainError(rc);
		}
		return rc;
	}

	/// <summary>
	/// Sends the triplet from the application's own identity, embedded at offset 1068, to the
	/// source whose identity pointer is stored at offset 1224. The manager's return code is passed
	/// back as is.
	/// </summary>
	internal static unsafe ushort SendDsmMessage(TwainApp* app, uint _DG, ushort _DAT, ushort _MSG, void* _pData)
	{
		return _DSM_Entry((TW_IDENTITY*)((nint)app + 1068), *(TW_IDENTITY**)((nint)app + 1224), _DG, _DAT, _MSG, _pData);
	}

	/// <summary>
	/// Clears the info-header pointer first, then unlocks and frees the memory handle kept at
	/// offset 1032.
	/// </summary>
	internal static unsafe void ReleaseImageMemory(TwainApp* app)
	{
		*(int*)((nint)app + 1036) = 0;
		_DSM_UnlockMemory(*(int*)((nint)app + 1032));
		_DSM_Free(*(int*)((nint)app + 1032));
	}

	/// <summary>
	/// Returns the address of the identity embedded in the app rather than a stored pointer, so it
	/// is non-null whenever the app is.
	/// </summary>
	internal static unsafe TW_IDENTITY* GetIdentity(TwainApp* app)
	{
		return (TW_IDENTITY*)((nint)app + 1068);
	}

	/// <summary>
	/// A negative index returns the current source pointer stored at offset 1224. Otherwise the
	/// source identities at offset 1228 form a vector whose begin and end pointers sit at +12 and
	/// +16, with entries 156 bytes each. Example: end - begin = 468 gives 3 entries, so index 2
	/// returns begin + 312 and index 3 returns null.
	/// </summary>
	internal static unsafe TW_IDENTITY* GetIdentityAt(TwainApp* app, short _index)
	{
		if (_index < 0)
		{
			return *(TW_IDENTITY**)((nint)app + 1224);
		}
		uint index;
		NativeVector* sources = (NativeVector*)((nint)app + 1228);
		if ((uint)_index < (uint)((*(int*)((nint)sources + 16) - *(int*)((nint)sources + 12)) / 156))
		{
			index = (uint)_index;
			if (index >= (uint)((*(int*)((nint)sources + 16) - *(int*)((nint)sources + 12)) / 156))
			{
				_invalid_parameter_noinfo();
			}
			return (TW_IDENTITY*)((nint)(index * 156u) + *(int*)((nint)sources + 12));
		}
		return null;
	}

	/// <summary>
	/// Frees the block whose pointer is stored in the allocation's first field; the field is not
	/// cleared.
	/// </summary>
	internal static unsafe void DeleteNativeNode(NativeAllocation* allocation)
	{
		delete(*(void**)allocation);
	}

	/// <summary>
	/// Frees _Ptr with delete; the pair and the count argument are not used.
	/// </summary>
	internal static unsafe void DeleteNativeBlock(NativePair* pair, TW_IDENTITY* _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// This two-pointer overload has an empty body, so nothing passed to it is released.
	/// </summary>
	internal static unsafe void delete(void* block, void* place)
	{
	}

	/// <summary>
	/// Stores whether AfxIsModuleDll reports a DLL in the first int, and the instance handle,
	/// narrowed to 32 bits, in the second. Only when the flag is nonzero does it call
	/// InternalDllMain with reason 1 and a null reserved pointer. ExitPostDllMain checks the same
	/// flag, so it sends detach only if attach was sent.
	/// </summary>
	internal static unsafe PostDllMain* InitPostDllMain(PostDllMain* postDllMain)
	{
		*(int*)postDllMain = 0;
		*(int*)postDllMain = AfxIsModuleDll();
		HINSTANCE__* instance = AfxGetInstanceHandleHelper();
		*(int*)((nint)postDllMain + 4) = (int)instance;
		if (*(int*)postDllMain != 0)
		{
			InternalDllMain(instance, 1u, null);
		}
		return postDllMain;
	}

	/// <summary>
	/// Sends reason 0 with the handle saved by InitPostDllMain, reading both the flag and the
	/// handle from the object that InitPostDllMain filled.
	/// </summary>
	internal static unsafe void ExitPostDllMain(PostDllMain* postDllMain)
	{
		if (*(int*)postDllMain != 0)
		{
			InternalDllMain((HINSTANCE__*)*(int*)((nint)postDllMain + 4), 0u, null);
		}
	}

	/// <summary>
	/// Calls RawDllMain with a null handle and reason 1 and returns the object unmodified.
	/// </summary>
	internal static unsafe PostRawDllMain* InitPostRawDllMain(PostRawDllMain* postRawDllMain)
	{
		RawDllMain(null, 1u, null);
		return postRawDllMain;
	}

	/// <summary>
	/// Makes the same reason-1 call, then registers RawExitCallback so the matching reason-0 call
	/// runs during exit processing.
	/// </summary>
	internal static unsafe void InitRawExit()
	{
		RawDllMain(null, 1u, null);
		_atexit_m((delegate*<void>)(&RawExitCallback));
	}

	/// <summary>
	/// Counterpart of InitRawExit, registered through _atexit_m.
	/// </summary>
	internal static unsafe void RawExitCallback()
	{
		RawDllMain(null, 0u, null);
	}

	/// <summary>
	/// Returns false only when __native_dllmain_reason is 0 or 1 and __native_vcclrit_reason is
	/// uint.MaxValue. Example: dllmain reason 1 with vcclrit reason 2 gives true through the second
	/// test. Dllmain reason 3 with vcclrit at MaxValue gives true through the last test.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeShutdownPending()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
	}

	/// <summary>
	/// The cookie is not read, and the call always returns 0.
	/// </summary>
	internal static unsafe int KeepAliveCookie(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// &amp;&amp; binds tighter than ||. The result is true when the domain check passes and domain
	/// start-up is not done, or when the process check passes, process start-up is not done and the
	/// native start-up state is 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsStartupActive()
	{
		return CheckDomainStartup() && !DomainStartupDone || CheckProcessStartup() && !ProcessStartupDone && (int)__native_startup_state == 0;
	}

	/// <summary>
	/// Each Reset method below writes its field's starting value with a plain store, without
	/// interlocking.
	/// </summary>
	internal static void ResetExitCallbackDepth()
	{
		ExitCallbackDepth = 0;
	}

	internal static void ResetExitCallbackFlag()
	{
		ExitCallbackFlag = 0;
	}

	internal static void ResetShutdownFlag()
	{
		ShutdownFlag = false;
	}

	internal static void ResetProgressStateLoad()
	{
		ProgressStateLoad = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	internal static void ResetProgressStateDomain()
	{
		ProgressStateDomain = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	internal static void ResetProgressStateUnload()
	{
		ProgressStateUnload = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	internal static void ResetProgressStateApp()
	{
		ProgressStateApp = CrtImplementationDetails.Progress.State.Uninitialized;
	}

	/// <summary>
	/// Stores the message in the language-support handle before InitDefaultDomain runs, so a
	/// handler that reads it with GetGcHandleTarget after a failure reports this step.
	/// </summary>
	internal static unsafe void ReportDefaultDomainFailure(CrtImplementationDetails.LanguageSupport* languageSupport)
	{
		SetGcHandleTarget((GcHandleHolder*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitDefaultDomain();
	}

	/// <summary>
	/// Same pattern: the message names the unload-registration step before OnDomainUnload is
	/// registered.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void ReportUnloadRegistrationFailure(CrtImplementationDetails.LanguageSupport* languageSupport)
	{
		SetGcHandleTarget((GcHandleHolder*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUnloadHandler(new EventHandler(OnDomainUnload));
	}

	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs _exit_callback, then clears the domain and process start-up flags. _cexit and the reset
	/// of the native start-up state run only while NativeInitDone is set, and that flag is cleared
	/// at the same time. The cookie is ignored and 0 is returned.
	/// </summary>
	internal static unsafe int ExitCallbackCleanup(void* cookie)
	{
		_exit_callback();
		DomainStartupDone = false;
		if (NativeInitDone)
		{
			_cexit();
			__native_startup_state = (__enative_startup_state)0;
			NativeInitDone = false;
		}
		ProcessStartupDone = false;
		return 0;
	}

	/// <summary>
	/// Runs the domain exit sequence at most once. It requires a nonzero ExitCallbackDepth, and
	/// because Interlocked.Exchange returns the old flag, only the caller that changes it from 0 to
	/// 1 proceeds. The decrement decides whether this was the last domain: a count of 1 becomes 0
	/// and triggers UninitializeProcess after the app exit callback, while a count of 2 becomes 1
	/// and does not.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), PrePrepareMethod]
	internal static void OnDomainUnload(object source, EventArgs arguments)
	{
		if (ExitCallbackDepth != 0 && Interlocked.Exchange(ref ExitCallbackFlag, 1) == 0)
		{
			bool lastDomain = Interlocked.Decrement(ref DomainRefCount) == 0;
			_app_exit_callback();
			if (lastDomain)
			{
				UninitializeProcess();
			}
		}
	}

	/// <summary>
	/// Drops one domain reference, runs the app exit callback and, if the count reached 0,
	/// uninitializes the process. Exceptions are not rethrown: both handlers pass the original
	/// innerException and the new exception (null for non-Exception throws) to ChainExceptions.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void ExitAppDomain(CrtImplementationDetails.LanguageSupport* languageSupport, Exception innerException)
	{
		try
		{
			bool lastDomain = Interlocked.Decrement(ref DomainRefCount) == 0;
			RunAppExitCallback();
			if (lastDomain)
			{
				UninitializeProcess();
			}
		}
		catch (Exception e)
		{
			ChainExceptions(innerException, e);
		}
		catch
		{
			ChainExceptions(innerException, null);
		}
	}

	/// <summary>
	/// Stores the failure message before any work, then increments DomainRefCount. The increment
	/// and referenceAdded = true sit in the finally block of a constrained region, which a thread
	/// abort does not interrupt, so referenceAdded reliably tells whether the count was raised. On
	/// failure, ExitAppDomain undoes the reference only if it was added. Then
	/// ThrowModuleLoadException is called with the stored message and the caught exception, or
	/// null.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void InitManagedDomain(CrtImplementationDetails.LanguageSupport* languageSupport)
	{
		bool referenceAdded = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetGcHandleTarget((GcHandleHolder*)languageSupport, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref DomainRefCount);
				referenceAdded = true;
			}
			InitializeDomain(languageSupport);
		}
		catch (Exception e)
		{
			if (referenceAdded)
			{
				ExitAppDomain(languageSupport, e);
			}
			ThrowModuleLoadException(GetGcHandleTarget((GcHandleHolder*)languageSupport), e);
		}
		catch
		{
			if (referenceAdded)
			{
				ExitAppDomain(languageSupport, null);
			}
			ThrowModuleLoadException(GetGcHandleTarget((GcHandleHolder*)languageSupport), null);
		}
	}

	/// <summary>
	/// Allocates the GC handle that later holds the current failure message. This must run before
	/// SetGcHandleTarget or GetGcHandleTarget use the holder.
	/// </summary>
	internal static unsafe CrtImplementationDetails.LanguageSupport* InitLanguageSupport(CrtImplementationDetails.LanguageSupport* languageSupport)
	{
		AllocateGcHandle((GcHandleHolder*)languageSupport);
		return languageSupport;
	}

	/// <summary>
	/// Frees that handle through FreeGcHandle, which also zeroes the holder.
	/// </summary>
	internal static unsafe void ReleaseLanguageSupport(CrtImplementationDetails.LanguageSupport* languageSupport)
	{
		FreeGcHandle((GcHandleHolder*)languageSupport);
	}

	/// <summary>
	/// Allocates a normal handle with no target and stores its value in the holder's first
	/// pointer-sized field.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe GcHandleHolder* AllocateGcHandle(GcHandleHolder* holder)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(void**)holder = handle.ToPointer();
		return holder;
	}

	/// <summary>
	/// Reads the holder back as a 32-bit int, frees the handle, and then zeroes the field so the
	/// released value is not kept.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void FreeGcHandle(GcHandleHolder* holder)
	{
		IntPtr pointer = new IntPtr(*(int*)holder);
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		*(int*)holder = 0;
	}

	/// <summary>
	/// Replaces the handle's target with the given string, so the handle no longer references the
	/// previous string. Returns the same holder.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe GcHandleHolder* SetGcHandleTarget(GcHandleHolder* holder, string target)
	{
		IntPtr pointer = new IntPtr(*(int*)holder);
		GCHandle handle = (GCHandle)pointer;
		handle.Target = target;
		return holder;
	}

	/// <summary>
	/// SetGcHandleTarget is the only writer of targets here and always stores strings, so the cast
	/// succeeds. A handle with no target yet yields null.
	/// </summary>
	internal static unsafe string GetGcHandleTarget(GcHandleHolder* holder)
	{
		IntPtr pointer = new IntPtr(*(int*)holder);
		GCHandle handle = (GCHandle)pointer;
		return (string)handle.Target;
	}

	/// <summary>
	/// Returns the GCHandle boxed as a ValueType, or null when no raw value has been stored.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe ValueType GetHandleValue()
	{
		if (ModuleHandlePointer != null)
		{
			IntPtr pointer = new IntPtr(ModuleHandlePointer);
			return (ValueType)GCHandle.FromIntPtr(pointer);
		}
		return null;
	}

	/// <summary>
	/// True once the lock object from GetHandleLock exists.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasHandleTarget()
	{
		return GetHandleLock() != null;
	}

	/// <summary>
	/// The first caller, finding no lock, creates one, clears ModuleHandlePointer and zeroes
	/// InitRefCount; every call then adds one. Example: three calls leave InitRefCount at 3, and
	/// three DecrementInitCount calls bring it back to 0 and clear the lock.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe void EnsureHandleTarget()
	{
		if (!HasHandleTarget())
		{
			object lockObject = new object();
			ModuleHandlePointer = null;
			SetHandleLock(lockObject);
			InitRefCount = 0;
		}
		InitRefCount++;
	}

	/// <summary>
	/// Returns whether the monitor was entered. ExitHandleMonitor should only follow a true result,
	/// because Monitor.Exit throws when the current thread does not hold the lock.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnterHandleMonitor()
	{
		bool entered = false;
		if (HasHandleTarget())
		{
			Monitor.Enter(GetHandleLock());
			entered = true;
		}
		return entered;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ExitHandleMonitor()
	{
		bool exited = false;
		if (HasHandleTarget())
		{
			Monitor.Exit(GetHandleLock());
			exited = true;
		}
		return exited;
	}

	/// <summary>
	/// Counts one more user and reports whether the lock now exists. The exit-list initializers
	/// allocate only when this is true.
	/// </summary>
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnsureInitialized()
	{
		EnsureHandleTarget();
		return HasHandleTarget();
	}

	/// <summary>
	/// Pairs with EnsureHandleTarget. When the count returns to 0 the lock is cleared, so the next
	/// EnsureHandleTarget starts fresh.
	/// </summary>
	[DebuggerStepThrough]
	internal static void DecrementInitCount()
	{
		InitRefCount--;
		if (InitRefCount == 0)
		{
			ClearHandleLock();
		}
	}

	/// <summary>
	/// Allocates a 128-byte unmanaged block for 32 four-byte entries and stores its encoded address
	/// as both begin and end, which marks the list empty. Returns 1 on success, and 0 when
	/// EnsureInitialized fails, in which case nothing is allocated.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe int _initatexit_m()
	{
		int result = 0;
		if (EnsureInitialized())
		{
			IntPtr block = Marshal.AllocHGlobal(128);
			OnExitBegin = (delegate*<void>*)_encode_pointer(block.ToPointer());
			OnExitEnd = OnExitBegin;
			ExitListSize = 32u;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same set-up for the per-domain list, except it returns 1 even when EnsureInitialized fails;
	/// in that case the list fields stay unchanged.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe int _initatexit_app_domain()
	{
		if (EnsureInitialized())
		{
			IntPtr block = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(block.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	/// <summary>
	/// Returns the handle of the module that declares ThisModule, which ResolveMethodPointer uses
	/// to look up tokens.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the function pointer value as a metadata token (cast to int), resolves it within this
	/// module and returns the method's native entry point. A token that is not valid in this module
	/// makes ResolveMethodHandle throw.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		IntPtr pointer;
		RuntimeMethodHandle method;
		ModuleHandle module = GetThisModuleHandle();
		method = module.ResolveMethodHandle((int)methodToken);
		pointer = method.GetFunctionPointer();
		return (delegate*<void*>)pointer.ToPointer();
	}
}
