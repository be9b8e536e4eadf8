using System;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Drarodex.ScannerLibrary.Utilities {
    /// <summary>
    /// Mirrors the Win32 GUID by size, 16 bytes, with the last eight bytes read as one ulong rather
    /// than a byte array; only the raw value is kept.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    internal struct GUID {
        public uint Data1;
        public ushort Data2;
        public ushort Data3;
        public ulong Data4;
    }

    /// <summary>
    /// cbSize must be set to the marshalled size of this struct before it is passed to SetupAPI.
    /// Preserved is pointer-sized, so that size differs between 32-bit and 64-bit processes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    internal struct SP_DEVINFO_DATA {
        public Int32 cbSize;
        public GUID ClassGuid;
        public UInt32 DevInst;
        public UIntPtr Preserved;
    }

    internal static class Constants {
        /// <summary>
        /// -1 matches the INVALID_HANDLE_VALUE returned by SetupDiGetClassDevs when it fails.
        /// </summary>
        public const Int32 INVALID_HANDLE_VALUE = -1;
    }

    /// <summary>
    /// Flag bits for SetupDiGetClassDevs; they may be combined with bitwise OR.
    /// </summary>
    internal static class DIGCF {
        public const Int32 DEFAULT = 0x00000001;
        public const Int32 PRESENT = 0x00000002;
        public const Int32 ALLCLASSES = 0x00000004;
        public const Int32 PROFILE = 0x00000008;
        public const Int32 DEVICEINTERFACE = 0x00000010;
        public const Int32 FUNCTIONCLASS = 0x00000020;
    }

    /// <summary>
    /// Property ordinals for SetupDiGetDeviceRegistryProperty; the numbers are fixed by Windows and
    /// must not be renumbered.
    /// </summary>
    internal static class SPDRP {
        public const Int32 DEVICEDESC                  = 0x00000000; // DeviceDesc (R/W)
        public const Int32 HARDWAREID                  = 0x00000001; // HardwareID (R/W)
        public const Int32 COMPATIBLEIDS               = 0x00000002; // CompatibleIDs (R/W)
        public const Int32 UNUSED0                     = 0x00000003; // unused
        public const Int32 SERVICE                     = 0x00000004; // Service (R/W)
        public const Int32 UNUSED1                     = 0x00000005; // unused
        public const Int32 UNUSED2                     = 0x00000006; // unused
        public const Int32 CLASS                       = 0x00000007; // Class (R--tied to ClassGUID)
        public const Int32 CLASSGUID                   = 0x00000008; // ClassGUID (R/W)
        public const Int32 DRIVER                      = 0x00000009; // Driver (R/W)
        public const Int32 CONFIGFLAGS                 = 0x0000000A; // ConfigFlags (R/W)
        public const Int32 MFG                         = 0x0000000B; // Mfg (R/W)
        public const Int32 FRIENDLYNAME                = 0x0000000C; // FriendlyName (R/W)
        public const Int32 LOCATION_INFORMATION        = 0x0000000D; // LocationInformation (R/W)
        public const Int32 PHYSICAL_DEVICE_OBJECT_NAME = 0x0000000E; // PhysicalDeviceObjectName (R)
        public const Int32 CAPABILITIES                = 0x0000000F; // Capabilities (R)
        public const Int32 UI_NUMBER                   = 0x00000010; // UiNumber (R)
        public const Int32 UPPERFILTERS                = 0x00000011; // UpperFilters (R/W)
        public const Int32 LOWERFILTERS                = 0x00000012; // LowerFilters (R/W)
        public const Int32 BUSTYPEGUID                 = 0x00000013; // Bus Type Guid (R)
        public const Int32 LEGACYBUSTYPE               = 0x00000014; // Legacy Bus Type (R)
        public const Int32 BUSNUMBER                   = 0x00000015; // Bus Number (R)
        public const Int32 ENUMERATOR_NAME             = 0x00000016; // Enumerator Name (R)
        public const Int32 SECURITY                    = 0x00000017; // Security (R/W, binary form)
        public const Int32 SECURITY_SDS                = 0x00000018; // Security (W, SDS form)
        public const Int32 DEVTYPE                     = 0x00000019; // Device Type (R/W)
        public const Int32 EXCLUSIVE                   = 0x0000001A; // Device is exclusive-access (R/W)
        public const Int32 CHARACTERISTICS             = 0x0000001B; // Device Characteristics (R/W)
        public const Int32 ADDRESS                     = 0x0000001C; // Device Address (R)
        public const Int32 UI_NUMBER_DESC_FORMAT       = 0x0000001D; // UiNumberDescFormat (R/W)
        public const Int32 DEVICE_POWER_DATA           = 0x0000001E; // Device Power Data (R)
        public const Int32 REMOVAL_POLICY              = 0x0000001F; // Removal Policy (R)
        public const Int32 REMOVAL_POLICY_HW_DEFAULT   = 0x00000020; // Hardware Removal Policy (R)
        public const Int32 REMOVAL_POLICY_OVERRIDE     = 0x00000021; // Removal Policy Override (RW)
        public const Int32 INSTALL_STATE               = 0x00000022; // Device Install State (R)
        public const Int32 LOCATION_PATHS              = 0x00000023; // Device Location Paths (R)
        /// <summary>
        /// Valid ordinals are below this value.
        /// </summary>
        public const Int32 MAXIMUM_PROPERTY            = 0x00000024; // Upper bound on ordinals
    }
}
