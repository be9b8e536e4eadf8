/*
 * Drives one TravelScan 860 through the GalroVel ScannerController and Document singletons,
 * registered with device id 0. Scan checks the device and reloads the configuration. It then
 * pushes the first value of each configured setting to the driver and scans pages into memory
 * while paper remains, encoding each page and raising ImageAcquired with a 1-based index.
 * Calibrate makes the same online check and also needs paper in the feeder. Connect only verifies
 * that a scanner is present, and Disconnect does nothing.
 */
using System;
using System.Threading;
using GalroVel;

namespace Drarodex.ScannerLibrary
{
    /// <summary>
    /// 0番に割り当てられたTS860スキャナー。
    /// </summary>
    public class TS860Scanner : Scanner
    {
        /// <summary>
        /// This name is looked up in the configuration for the scanner's type and parameters, and
        /// it is what ToString returns.
        /// </summary>
        static readonly string deviceName = "TravelScan 860";
        public TS860Scanner(ScannerManager mgr)
            : base(mgr, 0, deviceName)
        { }
        public override bool IsOnline
        {
            get
            {
                // Any controller failure counts as offline. A missing driver DLL also writes a
                // trace message before returning false.
                try
                {
                    return ScannerController.HasScanner();
                }
                catch (DllNotFoundException)
                {
                    System.Diagnostics.Trace.WriteLine("TravelScan 860のドライバDLLが見つかりません。\nドライバをインストールし直す必要があります。");
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        public override bool NeedsCalibration
        {
            get
            {
                return ScannerController.IsCalibrationNeeded();
            }
        }
        public override void Connect()
        {
            if (!ScannerController.HasScanner())
                throw new ScannerCannotConnectException(this);
        }
        public override void Disconnect()
        {
        }
        public override int Scan()
        {
            // Fails before the configuration is read when no scanner answers.
            if (!IsOnline)
                throw new ScannerNotConnectedException(this);
            // 設定更新。
            ReloadParameters();
            int count = 0;
            try
            {
                Connect();

                // Runs before the paper check, so the settings reach the driver even when the scan
                // then stops for lack of paper.
                var param = SetParameters(Parameters);
                
                // An empty feeder at the start throws. Running out of paper partway through only
                // ends the loop, and the pages scanned so far are counted.
                if (!ScannerController.IsPaperOn())
                    throw new ScannerNoPaperException(this);

                while (ScannerController.IsPaperOn())
                {
                    // The error state is cleared before each page and once more after the last
                    // one.
                    ERRORS.Instance.Reset();
                    // Checked on every page, so a scanner unplugged mid-batch throws instead of
                    // scanning again. Pages already raised stay delivered, but no count is
                    // returned.
                    if (!IsOnline)
                        throw new ScannerNotConnectedException(this);
                    
                    var image = Document.Instance.ScanOnMemory();
                    byte[] binImage = Encode(image, param);
                    // The pre-increment makes the first page's index 1, so count ends as the
                    // number of pages raised.
                    OnImageAquire(++count, binImage, param);

                    // 手差しの場合は一枚スキャンするごとにスリープしないと、次のスキャンの開始が検出されない。
                    if (Manager.ManualFeederTimeout > default(TimeSpan))
                        Thread.Sleep(Manager.ManualFeederTimeout);
                }
                ERRORS.Instance.Reset();
            }
            finally
            {
                Disconnect();
            }
            return count;
        }
        /// <summary>
        /// Only the first value of each list is used. An empty list leaves the driver's current
        /// value untouched and the matching RawParameters field unset. For format and quality,
        /// Encode then falls back to Jfif and the default quality.
        /// </summary>
        private RawParameters SetParameters(ScanningParameters parameters)
        {
            var doc = Document.Instance;
            var raw = new RawParameters();
            if (parameters.ImageFormats.Count > 0)
            {
                doc.Set_TS860_ImageFileFormat((int)parameters.ImageFormats[0]);
                raw.ImageFormat = (int)parameters.ImageFormats[0];
            }
            if (parameters.ResolutionXs.Count > 0)
            {
                // The driver setters take short for the numeric settings, while RawParameters
                // keeps the value uncast.
                doc.Set_TS860_Resolution((short)parameters.ResolutionXs[0]);
                raw.ResolutionX = parameters.ResolutionXs[0];
            }
            if (parameters.PixelTypes.Count > 0)
            {
                doc.Set_TS860_BitColor((int)parameters.PixelTypes[0]);
                raw.PixelType = (int)parameters.PixelTypes[0];
            }
            if (parameters.AutoSkews.Count > 0)
            {
                doc.Set_TS860_AutomaticedSkew(parameters.AutoSkews[0]);
                raw.AutoSkew = parameters.AutoSkews[0];
            }
            if (parameters.JpegQualities.Count > 0)
            {
                doc.Set_TS860_JpegQuality(parameters.JpegQualities[0]);
                raw.JpegQuality = parameters.JpegQualities[0];
            }
            if (parameters.Contrasts.Count > 0)
            {
                doc.Set_TS860_Contrast((short)parameters.Contrasts[0]);
                raw.Contrast = parameters.Contrasts[0];
            }
            if (parameters.Brightnesses.Count > 0)
            {
                doc.Set_TS860_Bright((short)parameters.Brightnesses[0]);
                raw.Brightness = parameters.Brightnesses[0];
            }
            if (parameters.Gammas.Count > 0)
            {
                doc.Set_TS860_Gamma((short)parameters.Gammas[0]);
                raw.Gamma = parameters.Gammas[0];
            }
            if (parameters.Highlights.Count > 0)
            {
                doc.Set_TS860_Highlight((short)parameters.Highlights[0]);
                raw.Highlight = parameters.Highlights[0];
            }
            if (parameters.Shadows.Count > 0)
            {
                doc.Set_TS860_Shadow((short)parameters.Shadows[0]);
                raw.Shadow = parameters.Shadows[0];
            }
            return raw;
        }
        /// <summary>
        /// Calibrationを実行する。普通Calibrationは自動実行されるが onlineプロパティが NeedCalibration を返す場合は明示的に呼ぶこと。
        /// </summary>
        public override void Calibrate()
        {
            if (!IsOnline)
                throw new ScannerNotConnectedException(this);

            try
            {
                Connect();
                // Calibration also needs paper in the feeder. Without it, nothing is sent to the
                // controller.
                if (!ScannerController.IsPaperOn())
                    throw new ScannerNoPaperException(this);

                ScannerController.DoCalibrate();
            }
            finally
            {
                Disconnect();
            }
        }
    }
}
