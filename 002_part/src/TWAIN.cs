/*
 * Holds TWAIN capability numbers and the values read for them, as plain data with no behaviour of
 * its own. classCapability carries one capability's header ID and name, a Type code picked from
 * the TYPE_ fields, a CanUse flag and one value slot per data type, with classScanFrame as the
 * frame slot. The rest of the class pairs a capability with a func_ method that returns its UInt16
 * ID, value_ methods that return the numbers allowed for it, and usually a data_ field for its
 * parsed value. No method here reads or writes any field, so filling Type, CanUse and the value
 * slots is up to callers.
 */
using System;

/// <summary>
/// Four frame edges as ints, used as the type of FrameData. All start at 0, and nothing here checks
/// that Left is at most Right or Top at most Bottom.
/// </summary>
public class classScanFrame
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;

}

/// <summary>
/// TW_CAPABILITY クラス
/// </summary> 
public class classCapability
{
    //スキャナの能力の列挙型
    public int TYPE_UNKNOWN = -1;
    /// <summary>
    /// These type codes are public int fields, not const, so each instance holds its own copy that
    /// code could change. TYPE_UNKNOWN above is -1, outside the 0 to 4 range of the others.
    /// </summary>
    public int TYPE_BOOL = 0;
    public int TYPE_INTEGER = 1;
    public int TYPE_FLOAT = 2;
    public int TYPE_STRING = 3;
    public int TYPE_FRAME = 4;

    /// <summary>
    /// HeaderID is UInt16, the same type every func_ method returns, so an ID such as 4438 from
    /// func_ICAP_AUTOSIZE can be stored without a cast. No code here ties HeaderName to HeaderID.
    /// </summary>
    public UInt16 HeaderID;
    public string HeaderName;

    /// <summary>
    /// A new instance has Type 0, which equals TYPE_BOOL rather than TYPE_UNKNOWN (-1), so an unset
    /// Type still reads as bool; CanUse starts false, so check it before trusting Type.
    /// </summary>
    public int Type;       //データタイプ
    /// <summary>
    /// データ読み込み結果
    /// </summary>
    /// <remarks>
    /// データが無効だった場合にfalse
    /// 有効だった場合にTrue
    /// 取得すらしていない場合は無条件にfalse
    /// </remarks>
    public bool CanUse;　　//データが有効か
    /// <summary>
    /// Only the slot matching Type is expected to hold data; the others keep their defaults of
    /// false, 0, 0.0f and null.
    /// </summary>
    public bool BoolData;  //データ(bool)
    public int IntegerData; //データ(int)
    public float FloatData; //データ(float)
    public string StringData; //データ(string)
    /// <summary>
    /// Starts as null, unlike the value-type slots, so a classScanFrame has to be created before
    /// its edges can be set.
    /// </summary>
    public classScanFrame FrameData; //データ(TWFRAME)

    //この下に書いてあるのは ICapの取得対象となるデータ
    //必要になったものから定義する。とりあえずはすべて
    //型はTW_***の定義しているものか、bool を使用する
    //なるべくパースした後の値となるようにこちらで変換すること

    // ICAP_PIXELTYPE 画素の種類
    public int ScannerType;
    /// <summary>
    /// TWAIN capability IDs are usually written in hex: 257 is 0x0101. ScannerType above sits under
    /// this capability and lacks the data_ prefix used elsewhere.
    /// </summary>
    public UInt16 func_ICAP_PIXELTYPE()
    {
        return 257;
    }
    /// <summary>
    /// Every value_ and func_ member is an instance method returning a constant, so calling one
    /// needs a classCapability object, and none can be a switch case label or part of another
    /// constant expression.
    /// </summary>
    public int value_PIXELTYPE_BW()
    {
        return 0;
    }
    public int value_PIXELTYPE_GRAY()
    {
        return 1;
    }
    public int value_PIXELTYPE_RGB()
    {
        return 2;
    }
    
    // ICAP_AUTOSIZE
    //  サイズの自動認識
    //   TW_UINT16    Onevalue
    public int data_AUTOSIZE;

    /// <summary>
    /// 4438 is 0x1156. The TW_UINT16 value fits in the int data_AUTOSIZE without loss, and the
    /// three value_AUTOSIZE_ methods give 0, 1 and 2.
    /// </summary>
    public UInt16 func_ICAP_AUTOSIZE()
    {
        return 4438;
    }

    public int value_AUTOSIZE_NONE()
    {
        return 0;
    }

    public int value_AUTOSIZE_AUTO()
    {
        return 1;
    }

    public int value_AUTOSIZE_CURRENT()
    {
        return 2;
    }

    // ICAP_SUPPORTEDSIZES
    //  対応可能なサイズ
    public int data_SUPPORTEDSIZES;

    /// <summary>
    /// 4386 is 0x1122. The size codes below do not rise in method order, and several names share a
    /// number, so a number read back cannot always be turned into one name.
    /// </summary>
    public UInt16 func_ICAP_SUPPORTEDSIZES()
    {
        return 4386;
    }

    public int value_SUPPORTEDSIZES_NONE()
    {
        return 0;
    }

    public int value_SUPPORTEDSIZES_A4LETTER()
    {
        return 1;
    }

    public int value_SUPPORTEDSIZES_B5LETTER()
    {
        return 2;
    }

    public int value_SUPPORTEDSIZES_USLETTER()
    {
        return 3;
    }

    public int value_SUPPORTEDSIZES_USLEGAL()
    {
        return 4;
    }

    public int value_SUPPORTEDSIZES_A5()
    {
        return 5;
    }

    public int value_SUPPORTEDSIZES_B4()
    {
        return 6;
    }

    public int value_SUPPORTEDSIZES_B6()
    {
        return 7;
    }

    public int value_SUPPORTEDSIZES_USLEDGER()
    {
        return 9;
    }

    public int value_SUPPORTEDSIZES_USEXECUTIVE()
    {
        return 10;
    }

    public int value_SUPPORTEDSIZES_A3()
    {
        return 11;
    }

    public int value_SUPPORTEDSIZES_B3()
    {
        return 12;
    }

    public int value_SUPPORTEDSIZES_A6()
    {
        return 13;
    }

    public int value_SUPPORTEDSIZES_C4()
    {
        return 14;
    }

    public int value_SUPPORTEDSIZES_C5()
    {
        return 15;
    }

    public int value_SUPPORTEDSIZES_C6()
    {
        return 16;
    }

    public int value_SUPPORTEDSIZES_4A0()
    {
        return 17;
    }

    public int value_SUPPORTEDSIZES_2A0()
    {
        return 18;
    }

    public int value_SUPPORTEDSIZES_A0()
    {
        return 19;
    }

    public int value_SUPPORTEDSIZES_A1()
    {
        return 20;
    }

    public int value_SUPPORTEDSIZES_A2()
    {
        return 21;
    }

    /// <summary>
    /// Returns 1, the same as value_SUPPORTEDSIZES_A4LETTER, so these two names are aliases for one
    /// size code.
    /// </summary>
    public int value_SUPPORTEDSIZES_A4()
    {
        return 1;
    }

    public int value_SUPPORTEDSIZES_A7()
    {
        return 22;
    }

    public int value_SUPPORTEDSIZES_A8()
    {
        return 23;
    }

    public int value_SUPPORTEDSIZES_A9()
    {
        return 24;
    }

    public int value_SUPPORTEDSIZES_A10()
    {
        return 25;
    }
    public int value_SUPPORTEDSIZES_ISOB0()
    {
        return 26;
    }
    public int value_SUPPORTEDSIZES_ISOB1()
    {
        return 27;
    }
    public int value_SUPPORTEDSIZES_ISOB2()
    {
        return 28;
    }
    /// <summary>
    /// ISOB3 returns 12 like B3, and ISOB4 and ISOB6 below return 6 and 7 like B4 and B6; ISOB0 to
    /// ISOB2, ISOB5 and ISOB7 to ISOB10 have numbers of their own.
    /// </summary>
    public int value_SUPPORTEDSIZES_ISOB3()
    {
        return 12;
    }
    public int value_SUPPORTEDSIZES_ISOB4()
    {
        return 6;
    }
    public int value_SUPPORTEDSIZES_ISOB5()
    {
        return 29;
    }
    public int value_SUPPORTEDSIZES_ISOB6()
    {
        return 7;
    }
    public int value_SUPPORTEDSIZES_ISOB7()
    {
        return 30;
    }
    public int value_SUPPORTEDSIZES_ISOB8()
    {
        return 31;
    }
    public int value_SUPPORTEDSIZES_ISOB9()
    {
        return 32;
    }
    public int value_SUPPORTEDSIZES_ISOB10()
    {
        return 33;
    }

    public int value_SUPPORTEDSIZES_JISB0()
    {
        return 34;
    }

    public int value_SUPPORTEDSIZES_JISB1()
    {
        return 35;
    }

    public int value_SUPPORTEDSIZES_JISB2()
    {
        return 36;
    }

    public int value_SUPPORTEDSIZES_JISB3()
    {
        return 37;
    }

    public int value_SUPPORTEDSIZES_JISB4()
    {
        return 38;
    }

    /// <summary>
    /// Returns 2, the same as B5LETTER, so JISB5 and B5LETTER cannot be told apart by value.
    /// </summary>
    public int value_SUPPORTEDSIZES_JISB5()
    {
        return 2;
    }

    public int value_SUPPORTEDSIZES_JISB6()
    {
        return 39;
    }

    public int value_SUPPORTEDSIZES_JISB7()
    {
        return 40;
    }

    public int value_SUPPORTEDSIZES_JISB8()
    {
        return 41;
    }

    public int value_SUPPORTEDSIZES_JISB9()
    {
        return 42;
    }

    public int value_SUPPORTEDSIZES_JISB10()
    {
        return 43;
    }

    public int value_SUPPORTEDSIZES_C0()
    {
        return 44;
    }

    public int value_SUPPORTEDSIZES_C1()
    {
        return 45;
    }

    public int value_SUPPORTEDSIZES_C2()
    {
        return 46;
    }

    public int value_SUPPORTEDSIZES_C3()
    {
        return 47;
    }

    public int value_SUPPORTEDSIZES_C7()
    {
        return 48;
    }

    public int value_SUPPORTEDSIZES_C8()
    {
        return 49;
    }

    public int value_SUPPORTEDSIZES_C9()
    {
        return 50;
    }

    public int value_SUPPORTEDSIZES_C10()
    {
        return 51;
    }


    public int value_SUPPORTEDSIZES_USSTATEMENT()
    {
        return 52;
    }

    public int value_SUPPORTEDSIZES_BUSINESSCARD()
    {
        return 53;
    }

    //ICAP_IMAGEFILEFORMAT Format
    public int data_IMAGEFILEFORMAT;
    /// <summary>
    /// 4364 is 0x110C. The format codes below run 0 to 15 with no repeats, so a value in
    /// data_IMAGEFILEFORMAT maps back to exactly one format name.
    /// </summary>
    public UInt16 func_ICAP_IMAGEFILEFORMAT()
    {
        return 4364;
    }

    public int value_IMAGEFILEFORMAT_TIFF()
    {
        return 0;
    }

    public int value_IMAGEFILEFORMAT_PICT()
    {
        return 1;
    }

    public int value_IMAGEFILEFORMAT_BMP()
    {
        return 2;
    }

    public int value_IMAGEFILEFORMAT_XBM()
    {
        return 3;
    }

    public int value_IMAGEFILEFORMAT_JFIF()
    {
        return 4;
    }

    public int value_IMAGEFILEFORMAT_FPX()
    {
        return 5;
    }

    public int value_IMAGEFILEFORMAT_TIFFMULTI()
    {
        return 6;
    }

    public int value_IMAGEFILEFORMAT_PNG()
    {
        return 7;
    }

    public int value_IMAGEFILEFORMAT_SPIFF()
    {
        return 8;
    }

    public int value_IMAGEFILEFORMAT_EXIF()
    {
        return 9;
    }

    public int value_IMAGEFILEFORMAT_PDF()
    {
        return 10;
    }

    public int value_IMAGEFILEFORMAT_JP2()
    {
        return 11;
    }

    public int value_IMAGEFILEFORMAT_JPN()
    {
        return 12;
    }

    public int value_IMAGEFILEFORMAT_JPX()
    {
        return 13;
    }

    public int value_IMAGEFILEFORMAT_DEJAVU()
    {
        return 14;
    }

    public int value_IMAGEFILEFORMAT_PDFA()
    {
        return 15;
    }

    //ICAP_XRESOLUTION XResolution
    //  TWFIX32 Onevalue
    public float data_XRESOLUTION;
    /// <summary>
    /// 4376 is 0x1118. A TWFIX32 has a signed Whole part and an unsigned Frac counted in
    /// 1/65536ths, so Whole 300 with Frac 32768 is 300.5 as a float.
    /// </summary>
    public UInt16 func_ICAP_XRESOLUTION()
    {
        return 4376;
    }

    //ICAP_YRESOLUTION YResolution
    //  TWFIX32 Onevalue
    public float data_YRESOLUTION;
    public UInt16 func_ICAP_YRESOLUTION()
    {
        return 4377;
    }


    //ICAP_AUTOMATICROTATE
    //  TW_BOOL     Onevalue
    public bool data_AUTOMATICROTATE;

    /// <summary>
    /// 4434 is 0x1152. The TW_BOOL is kept as a C# bool, so the parsed result is only true or
    /// false.
    /// </summary>
    public UInt16 func_ICAP_AUTOMATICROTATE()
    {
        return 4434;
    }

    //ICAP_ORIENTATION PageOrientation
    public int data_ORIENTATION;

    public UInt16 func_ICAP_ORIENTATION()
    {
        return 4368;
    }

    public int value_ORIENTATION_ROT0()
    {
        return 0;
    }

    public int value_ORIENTATION_ROT90()
    {
        return 1;
    }

    public int value_ORIENTATION_ROT180()
    {
        return 2;
    }

    public int value_ORIENTATION_ROT270()
    {
        return 3;
    }

    /// <summary>
    /// PORTRAIT returns 0 like ROT0, and LANDSCAPE below returns 3 like ROT270, so a
    /// data_ORIENTATION of 3 matches either name; AUTO, AUTOTEXT and AUTOPICTURE take 4 to 6.
    /// </summary>
    public int value_ORIENTATION_PORTRAIT()
    {
        return 0;
    }

    public int value_ORIENTATION_LANDSCAPE()
    {
        return 3;
    }

    public int value_ORIENTATION_AUTO()
    {
        return 4;
    }

    public int value_ORIENTATION_AUTOTEXT()
    {
        return 5;
    }

    public int value_ORIENTATION_AUTOPICTURE()
    {
        return 6;
    }

    //ICAP_ROTATION
    //  TWFIX32 Onevalue

    public float data_ROTATION;

    /// <summary>
    /// 4385 is 0x1121. The rotation is kept as a float, so a fractional TWFIX32 angle is not cut to
    /// a whole number.
    /// </summary>
    public UInt16 func_ICAP_ROTATION()
    {
        return 4385;
    }

    //ICAP_FLIPROTATION DocumentFlipping
    public int data_FLIPROTATION;
    /// <summary>
    /// 4406 is 0x1136, with BOOK as 0 and FANFOLD as 1 for data_FLIPROTATION.
    /// </summary>
    public UInt16 func_ICAP_FLIPROTATION()
    {
        return 4406;
    }

    public int value_FLIPROTATION_BOOK()
    {
        return 0;
    }

    public int value_FLIPROTATION_FANFOLD()
    {
        return 1;
    }

    //ICAP_XSCALING Scaling
    public float data_XSCALING;
    
    /// <summary>
    /// X and Y scaling have separate IDs, 4388 and 4389, and separate float fields, so each axis is
    /// stored on its own.
    /// </summary>
    public UInt16 func_ICAP_XSCALING()
    {
        return 4388;
    }

    //ICAP_YSCALING
    public float data_YSCALING;
    public UInt16 func_ICAP_YSCALING()
    {
        return 4389;
    }

    //ICAP_THRESHOLD
    public float data_THRESHOLD;
    public UInt16 func_ICAP_THRESHOLD()
    {
        return 4387;
    }

    // ICAP_IMAGEFILTER

    public int data_IMAGEFILTER;

    public UInt16 func_ICAP_IMAGEFILTER()
    {
        return 4423;
    }

    public int value_IMAGEFILTER_NONE()
    {
        return 0;
    }

    public int value_IMAGEFILTER_AUTO()
    {
        return 1;
    }

    public int value_IMAGEFILTER_LOWPASS()
    {
        return 2;
    }

    public int value_IMAGEFILTER_BANDPASS()
    {
        return 3;
    }

    public int value_IMAGEFILTER_HIGHPASS()
    {
        return 4;
    }

    /// <summary>
    /// Returns 3 like BANDPASS, and FINELINE below returns 4 like HIGHPASS, so data_IMAGEFILTER can
    /// take only the numbers 0 to 4 from this list.
    /// </summary>
    public int value_IMAGEFILTER_TEXT()
    {
        return 3;
    }

    public int value_IMAGEFILTER_FINELINE()
    {
        return 4;
    }

    //ICAP_NOISEFILTER

    public int data_NOISEFILTER;

    /// <summary>
    /// 4424 is 0x1148. The four noise filter codes run 0 to 3 with no repeats.
    /// </summary>
    public UInt16 func_ICAP_NOISEFILTER()
    {
        return 4424;
    }

    public int value_NOISEFILTER_NONE()
    {
        return 0;
    }

    public int value_NOISEFILTER_AUTO()
    {
        return 1;
    }

    public int value_NOISEFILTER_LONEPIXEL()
    {
        return 2;
    }

    public int value_NOISEFILTER_MAJORITYRULE()
    {
        return 3;
    }

    //ICAP_AUTOMATICDESKEW
    public bool data_AUTOMATICDESKEW;
    public UInt16 func_ICAP_AUTOMATICDESKEW()
    {
        return 4433;
    }

    //ICAP_AUTOBRIGHT

    public bool data_AUTOBRIGHT;

    public UInt16 func_ICAP_AUTOBRIGHT()
    {
        return 4352;
    }

    //ICAP_BRIGHTNESS

    public float data_BRIGHTNESS;

    public UInt16 func_ICAP_BRIGHTNESS()
    {
        return 4353;
    }

    //ICAP_CONTRAST
    //  TWFIX32 Onevalue

    public float data_CONTRAST;

    public UInt16 func_ICAP_CONTRAST()
    {
        return 4355;
    }

    //ICAP_CUSTHALFTONE

    public int data_CUSTHALFTONE;

    public UInt16 func_ICAP_CUSTHALFTONE()
    {
        return 4356;
    }

    // ICAP_EXPOSURETIME
    //  TWFIX32 Onevalue
    public float data_EXPOSURETIME;

    public UInt16 func_ICAP_EXPOSURETIME()
    {
        return 4357;
    }

    //ICAP_FILTER
    //  TW_UINT16 Onevalue

    public int data_FILTER;

    /// <summary>
    /// 4358 is 0x1106. RED to BLACK run 0 to 8 with no gaps or repeats and NONE at 3, so a
    /// data_FILTER of 0 means RED, not no filter.
    /// </summary>
    public UInt16 func_ICAP_FILTER()
    {
        return 4358;
    }

    public int value_FILTER_RED()
    {
        return 0;
    }

    public int value_FILTER_GREEN()
    {
        return 1;
    }

    public int value_FILTER_BLUE()
    {
        return 2;
    }

    public int value_FILTER_NONE()
    {
        return 3;
    }

    public int value_FILTER_WHITE()
    {
        return 4;
    }

    public int value_FILTER_CYAN()
    {
        return 5;
    }

    public int value_FILTER_MAGENTA()
    {
        return 6;
    }

    public int value_FILTER_YELLOW()
    {
        return 7;
    }

    public int value_FILTER_BLACK()
    {
        return 8;
    }

    // ICAP_GAMMA
    //  TWFIX32 Onevalue

    public float data_GAMMA;

    /// <summary>
    /// 4360 is 0x1108. GAMMA, HIGHLIGHT and the other TWFIX32 entries here share the float
    /// conversion used for resolution.
    /// </summary>
    public UInt16 func_ICAP_GAMMA()
    {
        return 4360;
    }

    //ICAP_HIGHLIGHT
    //  TWFIX32 Onevalue

    public float data_HIGHLIGHT;

    public UInt16 func_ICAP_HIGHLIGHT()
    {
        return 4362;
    }

    //CAP_INDICATORS
    public bool data_INDICATORS;

    /// <summary>
    /// CAP_INDICATORS, CAP_PAPERDETECTABLE and CAP_THUMBNAILSENABLED sit at 0x100B, 0x100D and
    /// 0x1011, while the ICAP_ IDs here are 0x11xx, apart from ICAP_PIXELTYPE at 0x0101.
    /// </summary>
    public UInt16 func_CAP_INDICATORS()
    {
        return 4107;
    }

    //CAP_PAPERDETECTABLE
    public bool data_PAPERDETECTABLE;

    public UInt16 func_CAP_PAPERDETECTABLE()
    {
        return 4109;
    }

    //CAP_THUMBNAILSENABLED

    public bool data_THUMBNAILSENABLED;

    public UInt16 func_CAP_THUMBNAILSENABLED()
    {
        return 4113;
    }

    //ICAP_JPEGQUALITY
    public UInt16 func_ICAP_JPEGQUALITY()
    {
        // 4435 is 0x1153. Only the ID is defined for this capability, with no data_ field or
        // value_ methods next to it.
        return 4435;
    }

    //CAP_XFERCOUNT
    public UInt16 func_CAP_XFERCOUNT()
    {
        // CAP_XFERCOUNT has the smallest ID here, 1 (0x0001), and like ICAP_JPEGQUALITY it has
        // only this ID method.
        return 1;
    }
}
