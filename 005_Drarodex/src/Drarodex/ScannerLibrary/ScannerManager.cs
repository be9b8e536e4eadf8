/*
 * Discovers scanners and keeps them in one list for the application. Initialize clears any earlier
 * state through Terminate, loads the XML configuration, then adds a TS860 scanner if the installed
 * imaging devices list it and one TwainScanner per data source that TWAIN reports. The static
 * twainInitialized flag is shared by every instance and records whether TWAIN needs an Exit call
 * on Terminate. Dispose and the finalizer both end in Terminate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Drarodex.ScannerLibrary.Utilities;
using Drarodex.ScannerLibrary.Configuration;
using System.Runtime.InteropServices;

namespace Drarodex.ScannerLibrary
{
    public class ScannerManager : IDisposable
    {
        /// <summary>
        /// Scanner list
        /// </summary>
        public List<Scanner> ScannerList { get; private set; }

        /// <summary>
        /// Configuration
        /// </summary>
        public Drarodex.ScannerLibrary.Configuration.ScannerConfiguration Configuration { get; private set; }

        /// <summary>
        /// Configuration path.
        /// </summary>
        public string ConfigPath { get; private set; }

        /// <summary>
        /// Connected scanner list
        /// </summary>
        public IEnumerable<Scanner> ConnectedScannerList
        {
            get
            {
                // Deferred query, so it reflects the list when enumerated; the list is empty after
                // Terminate.
                return this.ScannerList.Where(item => item.IsOnline);
            }
        }

        /// <summary>
        /// reload config
        /// </summary>
        public void ReloadConfig()
        {
            // Replaces the whole configuration object; an exception from loading reaches the
            // caller, which in Initialize turns it into a false result.
            this.Configuration = ConfigUtils.FromXmlFile<ScannerConfiguration>(this.ConfigPath);
        }

        /// <summary>
        /// construct method
        /// </summary>
        public ScannerManager()
        {
            this.ScannerList = new List<Scanner>();
        }

        /// <summary>
        /// Initialize the scanner manager.
        /// </summary>
        /// <param name="owner">Parent form.</param>
        /// <param name="configPath">Configuration file path.</param>
        /// <returns>True if success.</returns>
        public bool Initialize(System.Windows.Forms.IWin32Window owner, string configPath)
        {
            // Calling Terminate first makes Initialize safe to repeat: the old list is dropped and
            // TWAIN is exited before it is set up again.
            Terminate();

            try
            {
                this.ScannerList = new List<Scanner>();
                this.ConfigPath = configPath;
                this.ReloadConfig();

                bool ts860Initialized = this.InitializeTS860();
                bool twainInitialized = this.InitializeTwain(owner);

                // Succeeds if either source of scanners worked, so one of them failing still
                // leaves the other's scanners in the list.
                return ts860Initialized || twainInitialized;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Terminate the scanner manager.
        /// </summary>
        public void Terminate()
        {
            try
            {
                if (this.ScannerList != null)
                {
                    this.ScannerList = new List<Scanner>();
                }

                // Exit is called only after a successful Initialization, and the flag is reset so
                // a second Terminate does not call it again.
                if (twainInitialized)
                {
                    classTWAIN.Exit();
                    twainInitialized = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Get/Set manual feeder timeout value.
        /// </summary>
        public TimeSpan ManualFeederTimeout { get; set; }

        /// <summary>
        /// Reset owner information
        /// </summary>
        /// <param name="owner"></param>
        /// <returns>True if success, as Initialize.</returns>
        public bool ResetOwner(System.Windows.Forms.IWin32Window owner)
        {
            // Runs a full Initialize with the stored path, so the scanner list is rebuilt and the
            // configuration reloaded, not just the owner handle.
            return this.Initialize(owner, this.ConfigPath);
        }

        /// <summary>
        /// Initialize TS860 scanner.
        /// </summary>
        /// <returns>True if TS860 scanner is found.</returns>
        private bool InitializeTS860()
        {
            Scanner ts860Scanner = new TS860Scanner(this);
            string[] devices = Win32.GetInstalledImagingDevices().ToArray();
            foreach (string device in devices)
            {
                // Exact, case-sensitive match on the device name; the first match adds the scanner
                // and ends the search.
                if (string.Equals(device, ts860Scanner.Name))
                {
                    this.ScannerList.Add(ts860Scanner);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Initialize TWAIN
        /// </summary>
        /// <param name="owner">Parent form.</param>
        /// <returns>True if TWAIN scanner is found.</returns>
        private bool InitializeTwain(System.Windows.Forms.IWin32Window owner)
        {
            IntPtr handle = owner == null ? IntPtr.Zero : owner.Handle;

            // Any nonzero result is treated as failure and leaves twainInitialized false, so
            // Terminate will not call Exit.
            if (classTWAIN.Initialization(handle) != 0)
            {
                return false;
            }

            twainInitialized = true;

            string dataSourceName = null;
            int i = 0;

            while (true)
            {
                IntPtr name = classTWAIN.GetDataSourceName(i);

                dataSourceName = Marshal.PtrToStringAnsi(name);

                // This name is checked before the empty check, so it is skipped without ending the
                // loop. With sources "A", "Business Card", "B", then an empty name: "A" gets
                // device id 1, index 1 is skipped, "B" gets id 3, and index 3 stops the loop.
                if (dataSourceName == "Business Card")
                {
                    ++i;
                    continue;
                }

                if (string.IsNullOrEmpty(dataSourceName))
                {
                    break;
                }

                // The device id is the zero-based index plus one, so skipped entries leave gaps in
                // the ids.
                Scanner twainScanner = new TwainScanner(this, i+1, dataSourceName);
                this.ScannerList.Add(twainScanner);
                ++i;
            }

            // Returns true once TWAIN itself initialized, even if no data source was added.
            return true;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~ScannerManager()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose 
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag stops Terminate from running twice when Dispose is called and the object is
            // later finalized or disposed again.
            if (!this.disposed)
            {
                this.Terminate();
            }

            this.disposed = true;
        }

        private bool disposed = false;

        private static bool twainInitialized = false;

        public static bool GetScannerConnect(Scanner v_scanner)            
        {
            bool _ret = true;
            
            if (v_scanner.ScannerType != ScannerType.TS860)
            {
                // A non-TS860 scanner is tested by opening its TWAIN source; if that works the
                // source is closed again at once, so the test leaves nothing open.
                _ret = classTWAIN.StartTWAIN(v_scanner.DeviceId);
                if (_ret == true)
                {
                    classTWAIN.ScanDisable();
                    classTWAIN.CloseScan();
                }
            }
            else
            {
            // The TS860 scanner is not opened; its own online state is taken as the answer.
            _ret = v_scanner.IsOnline;
            }


            return _ret;
        }
        
    }
}
