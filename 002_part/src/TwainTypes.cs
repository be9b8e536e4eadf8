using System.Runtime.InteropServices;

// TWAIN protocol types with the 32-bit Windows layout that Module1 reads by offset: 2-byte packing
// and 32-bit handles (TW_CAPABILITY Cap@0 ConType@2 hContainer@4; TW_ONEVALUE ItemType@0 Item@2;
// TW_ENUMERATION items from 14; TW_IDENTITY 156 bytes).

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_FIX32
{
	public short Whole;
	public ushort Frac;
}

[StructLayout(LayoutKind.Sequential, Size = 34)]
internal struct StrBuffer32 { }

[StructLayout(LayoutKind.Sequential, Size = 66)]
internal struct StrBuffer64 { }

[StructLayout(LayoutKind.Sequential, Size = 130)]
internal struct StrBuffer128 { }

[StructLayout(LayoutKind.Sequential, Size = 256)]
internal struct StrBuffer255 { }

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_VERSION
{
	public ushort MajorNum;
	public ushort MinorNum;
	public ushort Language;
	public ushort Country;
	public StrBuffer32 Info;
}

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_IDENTITY
{
	public uint Id;
	public TW_VERSION Version;
	public ushort ProtocolMajor;
	public ushort ProtocolMinor;
	public uint SupportedGroups;
	public StrBuffer32 Manufacturer;
	public StrBuffer32 ProductFamily;
	public StrBuffer32 ProductName;
}

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_CAPABILITY
{
	public ushort Cap;
	public ushort ConType;
	public uint hContainer;
}

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_ONEVALUE
{
	public ushort ItemType;
	public uint Item;
}

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_ONEVALUE_INT16 { public ushort ItemType; public short Item; }

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_ONEVALUE_STR32 { public ushort ItemType; public StrBuffer32 Item; }

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_ONEVALUE_STR64 { public ushort ItemType; public StrBuffer64 Item; }

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_ONEVALUE_STR128 { public ushort ItemType; public StrBuffer128 Item; }

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_ONEVALUE_STR255 { public ushort ItemType; public StrBuffer255 Item; }

/// <summary>An enumeration container: ItemType@0 NumItems@2 CurrentIndex@6 DefaultIndex@10, items from 14.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_ENUMERATION_INT16 { public ushort ItemType; public uint NumItems; public uint CurrentIndex; public uint DefaultIndex; public short Item0; }

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_ENUMERATION_UINT16 { public ushort ItemType; public uint NumItems; public uint CurrentIndex; public uint DefaultIndex; public ushort Item0; }

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_ENUMERATION_STR32 { public ushort ItemType; public uint NumItems; public uint CurrentIndex; public uint DefaultIndex; public StrBuffer32 Item0; }

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_ENUMERATION_STR64 { public ushort ItemType; public uint NumItems; public uint CurrentIndex; public uint DefaultIndex; public StrBuffer64 Item0; }

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_ENUMERATION_STR128 { public ushort ItemType; public uint NumItems; public uint CurrentIndex; public uint DefaultIndex; public StrBuffer128 Item0; }

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_ENUMERATION_STR255 { public ushort ItemType; public uint NumItems; public uint CurrentIndex; public uint DefaultIndex; public StrBuffer255 Item0; }

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_USERINTERFACE
{
	public ushort ShowUI;
	public ushort ModalUI;
	public uint hParent;
}

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_PENDINGXFERS
{
	public ushort Count;
	public uint EOJ;
}

[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_STATUS
{
	public ushort ConditionCode;
	public ushort Reserved;
}

/// <summary>TW_CALLBACK as this 64-bit process hands it to the DSM: the procedure is a native pointer.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 2)]
internal struct TW_CALLBACK
{
	public System.IntPtr CallBackProc;
	public uint RefCon;
	public ushort Message;
}

/// <summary>One capability setting of a command array: the arguments of SetFunctionValue.</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct S_COMMAND
{
	public int Func;
	public int Type;
	public bool BoolData;
	public int IntData;
	public float FloatData;
}

/// <summary>
/// The TWAIN application object that Module1 reads by offset: image handle @1032, locked image
/// @1036, file header @1040, a set value @1060, application identity @1068, current source pointer
/// @1224 (8 bytes here), the 32-bit source vector @1228.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1280)]
internal struct TwainApp { }
