using System.Drawing;
using System.IO;

namespace GalroVel
{
    /// <summary>
    /// The scan document: where its file goes (ImageController keeps its temp file in that folder)
    /// and the TS860 scan settings, kept in Properties.Settings.
    /// </summary>
    public class Document
    {
        private static readonly Document _instance = new Document();
        private readonly Properties.Settings _settings = new Properties.Settings();

        private Document()
        {
            FileName = Path.Combine(Path.GetTempPath(), "document.jpg");
        }

        public static Document Instance
        {
            get { return _instance; }
        }

        public string FileName { get; set; }

        /// <summary>
        /// Scans one page with the settings into memory and returns it, cropped to the card when
        /// AutomaticedSkew is on, or null when the scan failed (the failure is in ERRORS).
        /// </summary>
        public Image ScanOnMemory()
        {
            ImageController.Instance.OnMemory = true;
            if (!ScannerController.DoScan(_settings.Resolution, _settings.Left, _settings.Top, _settings.Right, _settings.Bottom,
                                          _settings.Brightness, _settings.Contrast, _settings.Gamma, _settings.Highlight, _settings.Shadow))
            {
                return null;
            }
            // The corrected card replaces the scanned page in the stream.
            if (_settings.AutomaticedSkew)
            {
                ImageController.Instance.CropBitmap();
            }
            ImageController.Instance.InitWithMemoryStream();
            return ImageController.Instance.Image;
        }

        public void Set_TS860_ImageFileFormat(int value) { _settings.ImageFileFormat = value; }

        public void Set_TS860_Resolution(short value) { _settings.Resolution = value; }

        public void Set_TS860_BitColor(int value) { _settings.BitColor = value; }

        public void Set_TS860_AutomaticedSkew(bool value) { _settings.AutomaticedSkew = value; }

        public void Set_TS860_JpegQuality(int value) { _settings.JpegQuality = value; }

        public void Set_TS860_Contrast(short value) { _settings.Contrast = value; }

        public void Set_TS860_Bright(short value) { _settings.Brightness = value; }

        public void Set_TS860_Gamma(short value) { _settings.Gamma = value; }

        public void Set_TS860_Highlight(short value) { _settings.Highlight = value; }

        public void Set_TS860_Shadow(short value) { _settings.Shadow = value; }
    }
}
