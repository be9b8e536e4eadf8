/*
 * Declares, through P/Invoke, the native entry points and data shapes used to drive a scanner
 * library, plus a GDI call and an image-correction call. Constants supplies the scan modes and
 * resolutions. set_attribute and RECT mirror native memory layouts. The extern methods pass
 * handles, pointers and by-ref values straight to native code.
 */
using System;
using System.Runtime.InteropServices;

namespace GalroVel {
    public class NativeLibs {
        public struct Constants {
            public const string DEVICE_NAME = "Business Card";
            /// <summary>
            /// The DllImport attributes below write the library name as a literal instead of using
            /// this constant, so renaming the library means changing both places.
            /// </summary>
            public const string DLL_NAME = "A8100.dll";
            public const int LINE_PER_BLOCK = 40;
            /// <summary>
            /// The mode values are distinct bits, so they can be combined with OR: SCAN_GREY_MODE |
            /// SCAN_FILTER_MODE gives 0x41.
            /// </summary>
            public const short SCAN_GREY_MODE = 0x1;
            public const short SCAN_BW_MODE = 0x2;
            public const short SCAN_TRUECOLOR_MODE = 0x4;
            public const short SCAN_FILTER_MODE = 0x40;
            /// <summary>
            /// Resolutions are plain dots-per-inch values, not indexes.
            /// </summary>
            public const short SCAN_200_DPI = 200;
            public const short SCAN_300_DPI = 300;
            public const short SCAN_400_DPI = 400;
            public const short SCAN_600_DPI = 600;
            public const short SCAN_1200_DPI = 1200;
        }

        /// <summary>
        /// Fields are read by position, so their declared order must not change. There are 43
        /// shorts at 2 bytes each, giving an 86-byte block, and Pack = 1 keeps padding out.
        /// </summary>
        [ StructLayout(LayoutKind.Sequential, Pack = 1) ]
        public struct set_attribute {
            public short scan_mode;
            public short scan_size;
            public short resolution;
            public short brightness,contrast,gamma,
                    highlight,shadow,
                    Rbrightness,Rcontrast,Rgamma,Rhighlight,Rshadow,
                    Gbrightness,Gcontrast,Ggamma,Ghighlight,Gshadow,
                    Bbrightness,Bcontrast,Bgamma,Bhighlight,Bshadow,
                    halftone_pattern,delay;
            public short compress,trimedge,deskew,scanpage,autoscan,
                    papersource,qualityscan,
                    BWthreshold,filter,inversion,
                    colormatch,channel,
                    top,left,bottom,right,
                    papertype;
            public short exposure;
        }

        /// <summary>
        /// Releases a GDI object such as a bitmap or palette handle. The native BOOL result is
        /// declared here as IntPtr, so a nonzero value means success.
        /// </summary>
        [ DllImport("gdi32.dll") ]
        public static extern IntPtr DeleteObject(IntPtr hObject);

        /// <summary>
        /// Takes a bitmap handle, a palette handle and the card area. It hands back new handles and
        /// a check value through the ref arguments.
        /// </summary>
        [ DllImport("ImageCorrection.dll") ]
        public static extern int ScanCardImageCorrection(IntPtr v_in_hbitmap, IntPtr v_in_hpalette
    , ref RECT v_card_area
    , ref IntPtr v_out_hbitmap, ref IntPtr v_out_hpalette, ref int v_check_result);

        /// <summary>
        /// With no StructLayout attribute, the struct still gets C#'s default sequential layout:
        /// four ints, 16 bytes, in the order left, top, right, bottom.
        /// </summary>
        public struct RECT {
            public int left;
            public int top;
            public int right;
            public int bottom;
        };


        //A8100.dll
        [ DllImport("A8100.dll") ]
        public static extern bool IO_HasScanner(string ModelName);

        /// <summary>
        /// Each Boolean return in these imports uses default marshalling, which reads a 4-byte
        /// Win32 BOOL.
        /// </summary>
        [ DllImport("A8100.dll") ]
        public static extern bool IO_Clean();

        // It is needed to check whether the scanner should be calibrated
        [ DllImport("A8100.dll") ]
        public static extern bool IO_IsCalibrationNeeded();

        // Calibrate the scanner
        [ DllImport("A8100.dll") ]
        public static extern bool IO_CalibrateScanner(int papersource);

        [ DllImport("A8100.dll") ]
        public static extern int IO_StartScan();

        [ DllImport("A8100.dll") ]
        public static extern bool IO_IsPaperOn();

        [ DllImport("A8100.dll") ]
        public static extern void IO_FeedOn();

        [ DllImport("A8100.dll") ]
        public static extern void IO_FeedOn_S(int Step);

        /// <summary>
        /// imgwide and imghigh are passed by ref so the native call can write values back into
        /// them.
        /// </summary>
        [ DllImport("A8100.dll") ]
        public static extern bool IO_GetPageDimension(IntPtr p, ref long imgwide, ref long imghigh);


        [ DllImport("A8100.dll") ]
        public static extern bool IO_StartScanPage(IntPtr p, ref long imgwide, ref long imghigh);

        /// <summary>
        /// buf and param are untyped pointers, so nothing on the managed side checks the size of
        /// the memory they point to.
        /// </summary>
        [ DllImport("A8100.dll") ]
        public static extern int IO_GetImageBlock(IntPtr buf, short line, IntPtr param, long w, long h);

        [ DllImport("A8100.dll") ]
        public static extern bool IO_FeedPage();

        [ DllImport("A8100.dll") ]
        public static extern void IO_EndScanPage();

        [ DllImport("A8100.dll") ]
        public static extern void IO_EndScan();

        [ DllImport("A8100.dll") ]
        public static extern bool IO_StopFeed();

        /// <summary>
        /// pImgFile is marshalled as ANSI text because no CharSet is set on the import.
        /// </summary>
        [ DllImport("A8100.dll") ]
        public static extern bool IO_ScanImage(IntPtr p, string pImgFile, ref long imgwide, ref long imghigh);


        /// <summary>
        /// Both IDs come back through the ref arguments.
        /// </summary>
        [ DllImport("A8100.dll") ]
        public static extern void IO_GetVidPid(ref long pdwVid, ref long pdwPid);

        /// <summary>
        /// IO_VerifyID takes the IDs as short, while IO_GetVidPid returns them as long, so callers
        /// need an explicit narrowing cast before passing them.
        /// </summary>
        [ DllImport("A8100.dll") ]
        public static extern bool IO_VerifyID(short nVIDVal, short nPIDVal);
    }
}
