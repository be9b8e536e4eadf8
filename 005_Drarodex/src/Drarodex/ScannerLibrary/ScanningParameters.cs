/*
 * Plain data types that describe scanner settings. ScanningParameters holds a list of candidate
 * values for each setting. ScanningCapability holds one flag per setting saying whether it is
 * supported. RawParameters holds at most one value per setting, as a nullable number or flag. The
 * enums give image formats, pixel types and scanner models fixed integer codes. None of these
 * types holds logic, so keeping them consistent with each other is left to the code that fills
 * them.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Drarodex.ScannerLibrary {
    /// <summary>
    /// Only this class and the enums are marked Serializable, not ScanningCapability or
    /// RawParameters. Every list property stays null until it is assigned.
    /// </summary>
    [Serializable]
    public class ScanningParameters
    {
        /// <summary>
        /// The enum ImageFormat is declared in this namespace, so it hides
        /// System.Drawing.Imaging.ImageFormat here. These lists therefore hold the enum codes, not
        /// GDI+ format objects.
        /// </summary>
        public List<ImageFormat> ImageFormats {get; set;}
        public List<Int32> ResolutionXs {get; set;}
        public List<Int32> ResolutionYs {get; set;}
        public List<Boolean> AutoSizes {get; set;}
        public List<PixelType> PixelTypes {get; set;}
        public List<Boolean> AutoSkews {get; set;}
        public List<Boolean> AutoRotates {get; set;}
        public List<Boolean> NoiseFilters {get; set;}
        public List<Boolean> ImageFilters {get; set;}
        public List<Boolean> AutoBrightnesses {get; set;}
        public List<Int32> Contrasts {get; set;}
        public List<Int32> JpegQualities {get; set;}
        public List<Boolean> AutoFeeders {get; set;}
        public List<Boolean> PreScans {get; set;}
        public List<Boolean> Duplexes {get; set;}
        public List<Boolean> Indicatorses {get; set;}
        public List<Int32> Brightnesses {get; set;}
        public List<Int32> Gammas {get; set;}
        public List<Int32> Highlights {get; set;}
        public List<Int32> Shadows {get; set;}
        public List<Int32> PaperDirections {get; set;}
    }

    public class ScanningCapability
    {
        public List<ImageFormat> SupportedImageFormats {get; set;}
        public Boolean IsXResolutionSupported {get; set;}
        public Boolean IsYResolutionSupported {get; set;}
        public Boolean IsAutoSizeSupported {get; set;}
        public List<PixelType> SupportedPixelTypes {get; set;}
        public Boolean IsAutoSkewSupported {get; set;}
        public Boolean IsAutoRotateSupported {get; set;}
        public Boolean IsNoiseFilterSupported {get; set;}
        public Boolean IsImageFilterSupported {get; set;}
        public Boolean IsAutoBrightnessSupported {get; set;}
        public Boolean IsContrastSupported {get; set;}
        public Boolean IsJpegQualitySupported {get; set;}
        /// <summary>
        /// IsFeederEnabled is the only member without a matching list in ScanningParameters. Every
        /// other member pairs with a list by name, such as IsDuplexSupported with Duplexes.
        /// </summary>
        public Boolean IsFeederEnabled {get; set;}
        public Boolean IsAutoFeederSupported {get; set;}
        public Boolean IsPreScanSupported {get; set;}
        public Boolean IsDuplexSupported {get; set;}
        public Boolean IsIndicatorsSupported {get; set;}
        public Boolean IsBrightnessSupported {get; set;}
        public Boolean IsGammaSupported {get; set;}
        public Boolean IsHighlightSupported {get; set;}
        public Boolean IsShadowSupported {get; set;}
        public Boolean IsPaperDirectionSupported {get; set;}
    }

    public class RawParameters
    {
        /// <summary>
        /// Each property is nullable so a setting can be left without a value. AutoSize,
        /// NoiseFilter, ImageFilter and AutoFeeder are integers here, although ScanningParameters
        /// offers them as Boolean lists. There is no PreScan entry.
        /// </summary>
        public Int32? ImageFormat {get; set;}
        public Int32? ResolutionX {get; set;}
        public Int32? ResolutionY {get; set;}
        public Int32? AutoSize {get; set;}
        public Int32? PixelType {get; set;}
        public Boolean? AutoSkew {get; set;}
        public Boolean? AutoRotate {get; set;}
        public Int32? NoiseFilter {get; set;}
        public Int32? ImageFilter {get; set;}
        public Boolean? AutoBrightness {get; set;}
        public Int32? Contrast {get; set;}
        public Int32? JpegQuality {get; set;}
        public Int32? AutoFeeder {get; set;}
        public Boolean? Duplex {get; set;}
        public Boolean? Indicators {get; set;}
        public Int32? Brightness {get; set;}
        public Int32? Gamma {get; set;}
        public Int32? Highlight {get; set;}
        public Int32? Shadow {get; set;}
        public Int32? PaperDirection {get; set;}
    }

    /// <summary>
    /// Members are declared out of numeric order, but only the explicit numbers matter: casting 7
    /// gives Png and casting 6 gives TiffMulti. Unknown is -1, outside the range 0 to 9. Casting
    /// any other unlisted integer gives an unnamed value rather than an error.
    /// </summary>
    [Serializable]
    public enum ImageFormat {
        Tiff = 0,
        Bmp = 2,
        Jfif = 4,
        Png = 7,
        Unknown = -1,
        Pict = 1,
        Xbm = 3,
        Fpx = 5,
        TiffMulti = 6,
        Spiff = 8,
        Exif = 9,
    }
    [Serializable]
    public enum PixelType {
        /// <summary>
        /// The codes run from 0 to 8 with no gaps, and Unknown takes -1 so it cannot collide with a
        /// real pixel type.
        /// </summary>
        Unknown = -1,
        BW = 0,
        GRAY = 1,
        RGB = 2,
        PALETTE = 3,
        CMY = 4,
        CMYK = 5,
        YUV = 6,
        YUVK = 7,
        CIEXYZ = 8
    }


    [Serializable]
    public enum ScannerType {
        General = 0, // General case
        TS860 = 1,
        CanonDR = 2
    }
}
