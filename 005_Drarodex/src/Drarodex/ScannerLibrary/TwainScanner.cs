/*
 * Drives a scanner through the static classTWAIN wrapper. It checks whether the device shows up
 * among the connected imaging devices, opens and closes a session, and negotiates capabilities. It
 * then pulls page images one at a time and hands each to listeners as encoded bytes. Scan runs
 * ReloadParameters, Connect, SetParameters and ScanEnable, then loops over images until the
 * wrapper reports no pending transfer or a stop condition is hit, and calls Disconnect in a
 * finally block. The isConnected flag links Connect and Disconnect, so CloseScan runs only after
 * StartTWAIN has succeeded.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Text.RegularExpressions;

using Drarodex.ScannerLibrary.Utilities;

namespace Drarodex.ScannerLibrary
{
    public class TwainScanner : Scanner
    {
        /// <summary>
        /// True only between a successful StartTWAIN in Connect and the next Disconnect.
        /// </summary>
        private bool isConnected;

        public TwainScanner(ScannerManager mgr, int id, String name)
            : base(mgr, id, name) { }

        /// <summary>
        /// Normalizes Name, then prefix-matches it case-insensitively against each connected
        /// imaging device name. For example, "Foo TWAIN v1.2" becomes "Foo  v1.2", then "Foo  ",
        /// then "Foo ", and after trimming "Foo". If nothing is left after cleaning, StartsWith
        /// matches any name, so any connected device makes this true.
        /// </summary>
        public override bool IsOnline
        {
            get
            {
                string cleanName = this.Name;
                cleanName = Regex.Replace(cleanName, @"\bTWAIN\b", string.Empty, RegexOptions.IgnoreCase);
                // Strips a trailing version such as "v2" or "v1.2.3"; the pattern has no word
                // boundary, so the "v" may sit directly after other letters.
                cleanName = Regex.Replace(cleanName, @"v\d+([\d\.])*$", string.Empty, RegexOptions.IgnoreCase);
                cleanName = Regex.Replace(cleanName, @"\s+", " ", RegexOptions.IgnoreCase);
                cleanName = cleanName.Trim();

                foreach (string deviceName in Win32.GetConnectedImagingDevices())
                {
                    if (deviceName.StartsWith(cleanName, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override bool NeedsCalibration
        {
            get { return false; }
        }

        /// <summary>
        /// Closes any open session first, so calling Connect twice does not leave an earlier
        /// session open. When StartTWAIN fails, the flag stays false and the caller gets
        /// ScannerCannotConnectException.
        /// </summary>
        public override void Connect()
        {
            Disconnect();

            isConnected = classTWAIN.StartTWAIN(this.DeviceId);
            if (!isConnected)
            {
                throw new ScannerCannotConnectException(this);
            }
        }

        public override void Disconnect()
        {
            if (isConnected)
            {
                classTWAIN.CloseScan();
                isConnected = false;
            }
        }

        /// <summary>
        /// Returns how many images were raised through OnImageAquire. If ScanEnable returns false,
        /// no image is read and the result is 0, with no exception.
        /// </summary>
        public override int Scan()
        {
            this.ReloadParameters();
            int index = 0;
            try
            {
                this.Connect();
                RawParameters rparams = SetParameters(Parameters);
                bool feederEnabled = (rparams.AutoFeeder != null) && (rparams.AutoFeeder.Value != 0) ? true : false; // (0=disable)（1=enable）(3=enable preptch)
                // Enable Scan
                if (classTWAIN.ScanEnable(false))
                {
                    try
                    {
                        // Get the image.
                        do
                        {
                            Bitmap image = null;
                            try
                            {
                                // A false return ends the loop without raising an event.
                                if (classTWAIN.ScanGetImage(feederEnabled))
                                {
                                    image = classTWAIN.GetImage("", 0, 0) as Bitmap;
                                    // A bitmap equal to the bundled error resource image is
                                    // treated as the end of the batch and is neither encoded nor
                                    // raised.
                                    if (ImageUtils.ImageEquals(image, Properties.Resources.error))
                                    {
                                        break;
                                    }
                                    byte[] imageBytes = this.Encode(image, rparams);
                                    this.OnImageAquire(++index, imageBytes, rparams);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            finally
                            {
                                // Runs on every pass, including the break paths, so each bitmap is
                                // disposed and the wrapper's bitmap is unlocked before the next
                                // acquisition or exit.
                                if (image != null)
                                {
                                    image.Dispose();
                                }
                                classTWAIN.BitMapUnLockImage();
                            }

                            // With no automatic feeder, a zero or negative ManualFeederTimeout
                            // stops after one page. Otherwise the thread sleeps that long and then
                            // asks GetPendingStatus whether to continue.
                            if (!feederEnabled)
                            {
                                // wait for manual feeder to be loaded
                                if (Manager.ManualFeederTimeout <= new TimeSpan(0))
                                {
                                    break;
                                }
                                else
                                {
                                    Thread.Sleep(Manager.ManualFeederTimeout);
                                }
                            }
                        }
                        while (classTWAIN.GetPendingStatus());
                    }
                    finally
                    {
                        // Disable Scanner
                        classTWAIN.ScanDisable();
                    }
                }
            }
            catch (ScannerLibraryException)
            {
                // Library exceptions and other exceptions are rethrown unchanged; Disconnect still
                // runs in the finally block.
                throw;
            }
            catch (AccessViolationException)
            {
                //scanner callback throws AccessViolationException when
                //end of document in stack is reached. Just gulp it and 
                //return whatever number of sheets that have been scanned thus far
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on success, on the swallowed access violation, and on rethrow, so the
                // session flag never stays set after Scan.
                this.Disconnect();
            }
            return index;
        }

        private bool IsErrorImage(Bitmap image)
        {
            return ImageUtils.ImageEquals(image, Properties.Resources.error);
        }

        public override void Calibrate()
        {
        }

        /// <summary>
        /// For each capability, tries the candidate values in list order and records the first one
        /// the device accepts. If the list is empty or every value is refused, that RawParameters
        /// field is left untouched. For example, ResolutionXs {600, 300} with 600 refused gives
        /// ResolutionX 300.
        /// </summary>
        private RawParameters SetParameters(ScanningParameters parameters)
        {
            RawParameters rparams = new RawParameters();
            // Sent before any capability: 1 for one ScannerType member and 0 for all others.
            int scannerType = this.ScannerType == Drarodex.ScannerLibrary.ScannerType.CanonDR ? 1 : 0;
            classTWAIN.Set_ScannerType(scannerType);
            // Pixel type
            foreach (PixelType pixelType in parameters.PixelTypes)
            {
                if (classTWAIN.Set_TW_PixelType((int)pixelType))
                {
                    rparams.PixelType = (int)pixelType;
                    break;
                }
            }

            // X Resolution
            foreach (int resolution in parameters.ResolutionXs)
            {
                if (classTWAIN.Set_TW_XResolution(resolution))
                {
                    rparams.ResolutionX = resolution;
                    break;
                }
            }

            // Y Resolution
            foreach (int resolution in parameters.ResolutionYs)
            {
                if (classTWAIN.Set_TW_YResolution(resolution))
                {
                    rparams.ResolutionY = resolution;
                    break;
                }
            }

            int val;
            // Auto Paper Length
            foreach (bool autoSize in parameters.AutoSizes)
            {
                // Maps the flag to the wrapper's auto or none constant; the constant, not the
                // bool, is what gets stored.
                val = autoSize ? classTWAIN.TWAS_AUTO : classTWAIN.TWAS_NONE;
                if (classTWAIN.Set_TW_AutoSize(val))
                {
                    rparams.AutoSize = val;
                    break;
                }
            }

            // Auto deskew
            foreach (bool autoSkew in parameters.AutoSkews)
            {
                if (classTWAIN.Set_TW_AutomaticedSkew(autoSkew))
                {
                    rparams.AutoSkew = autoSkew;
                    break;
                }
            }

            // Auto rotate
            foreach (bool autoRotate in parameters.AutoRotates)
            {
                if (classTWAIN.Set_TW_AutomaticRotate(autoRotate))
                {
                    rparams.AutoRotate = autoRotate;
                    break;
                }
            }

            // noise filter
            foreach (bool noiseFilter in parameters.NoiseFilters)
            {
                val = noiseFilter ? classTWAIN.TWNF_AUTO : classTWAIN.TWNF_NONE;
                if (classTWAIN.Set_TW_NoiseFilter(val))
                {
                    rparams.NoiseFilter = val;
                    break;
                }
            }

            // image filter
            foreach (bool imageFilter in parameters.ImageFilters)
            {
                val = imageFilter ? classTWAIN.TWIF_AUTO : classTWAIN.TWIF_NONE;
                if (classTWAIN.Set_TW_ImageFilter(val))
                {
                    rparams.ImageFilter = val;
                    break;
                }
            }

            // auto birghtness
            foreach (bool ab in parameters.AutoBrightnesses)
            {
                if (classTWAIN.Set_TW_AutoBright(ab))
                {
                    rparams.AutoBrightness = ab;
                    break;
                }
            }

            // contrast
            foreach (int contrast in parameters.Contrasts)
            {
                // The wrapper takes a float, but the stored value keeps the int candidate.
                if (classTWAIN.Set_TW_Contrast((float)contrast))
                {
                    rparams.Contrast = contrast;
                    break;
                }
            }

            // jpeg quality
            foreach (int quality in parameters.JpegQualities)
            {
                if (classTWAIN.Set_TW_JpegQuality(quality))
                {
                    rparams.JpegQuality = quality;
                    break;
                }
            }

            // pre-scan includes doc feeder
            foreach (bool preScan in parameters.PreScans)
            {
                // Only the first PreScans entry and the first AutoFeeders entry are used. PreScan
                // wins and gives 3; otherwise autoFeeder gives 1; otherwise 0. The value is stored
                // whatever Set_TW_AutoFeeder returns. If either list is empty, AutoFeeder stays
                // null, and Scan then treats the feeder as disabled.
                foreach (bool autoFeeder in parameters.AutoFeeders)
                {
                    val = 0;
                    if (preScan)
                    {
                        val = 3;
                    }
                    else if (autoFeeder)
                    {
                        val = 1;
                    }
                    else
                    {
                        val = 0;
                    }
                    classTWAIN.Set_TW_AutoFeeder(val);
                    rparams.AutoFeeder = val;
                    break;
                }
                break;
            }

            // duplex
            foreach (bool duplex in parameters.Duplexes)
            {
                if (classTWAIN.Set_TW_Duplex(duplex))
                {
                    rparams.Duplex = duplex;
                    break;
                }
            }

            // Indicators
            foreach (bool indicators in parameters.Indicatorses)
            {
                if (classTWAIN.Set_TW_Indicators(indicators))
                {
                    rparams.Indicators = indicators;
                    break;
                }
            }

            // brightness
            foreach (int brightness in parameters.Brightnesses)
            {
                if (classTWAIN.Set_TW_Bright((float)brightness))
                {
                    rparams.Brightness = brightness;
                    break;
                }
            }
            // Scan reads AutoFeeder from this result and passes the whole result to Encode and
            // OnImageAquire.
            return rparams;
        }
    }
}
