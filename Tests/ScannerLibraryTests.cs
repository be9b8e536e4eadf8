/*
 * Runs ScannerManager with the configuration file beside its assembly. Device discovery and page
 * folders are steered by environment variables set in the constructor and cleared in Dispose. The
 * TWAIN collection keeps it from running in parallel with tests that share ERRORS and the reader's
 * page variable. The tests cover which scanners are listed and connected, scanning every page in
 * each feeder, and the TS860 reader's paper, connection and calibration checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Drarodex.ScannerLibrary;
using GalroVel;
using Xunit;

/// <summary>
/// ScannerManager, TwainScanner and TS860Scanner with the default configuration, through the
/// SetupAPI, TWAIN DSM and card-reader stand-ins.
/// </summary>
[Collection("TWAIN")]
public class ScannerLibraryTests : IDisposable
{
    static readonly string ConfigPath = Path.Combine(Path.GetDirectoryName(typeof(ScannerManager).Assembly.Location), "ScannerConfiguration.xml");
    readonly string root = Path.Combine(Path.GetTempPath(), "scanners_" + Guid.NewGuid().ToString("N"));
    readonly ScannerManager manager = new ScannerManager();

    public ScannerLibraryTests()
    {
        // Only the reader's folder is created here. The TWAIN page folder exists only once a test
        // writes pages into it.
        Directory.CreateDirectory(Path.Combine(root, "reader"));
        Environment.SetEnvironmentVariable("SETUPAPI_IMAGE_DEVICES", "TravelScan 860;CANON DR-C125 USB");
        Environment.SetEnvironmentVariable("A8100_PAGES", Path.Combine(root, "reader"));
        Environment.SetEnvironmentVariable("TWAIN_STANDIN_PAGES", Path.Combine(root, "twain"));
        ERRORS.Instance.Reset();
    }

    public void Dispose()
    {
        manager.Dispose();
        foreach (var name in new[] { "SETUPAPI_IMAGE_DEVICES", "A8100_PAGES", "TWAIN_STANDIN_PAGES" })
            Environment.SetEnvironmentVariable(name, null);
    }

    [Fact]
    public void FindsTheCardReaderAndTheTwainScannerButNotTheBusinessCardSource()
    {
        // The reader is listed first and the TWAIN source second, with DeviceId 2. Both count as
        // connected.
        Assert.True(manager.Initialize(null, ConfigPath));
        Assert.Equal(new[] { "TravelScan 860", "CANON DR-C125 TWAIN" }, manager.ScannerList.Select(s => s.Name));
        Scanner twain = manager.ScannerList[1];
        Assert.IsType<TwainScanner>(twain);
        Assert.Equal(2, twain.DeviceId);
        Assert.Equal(ScannerType.CanonDR, twain.ScannerType);
        Assert.Equal(2, manager.ConnectedScannerList.Count());
        Assert.True(ScannerManager.GetScannerConnect(twain));

        // After the reader is removed from the device list and its page folder is cleared,
        // ResetOwner rebuilds the list with the TWAIN scanner alone, and a new TS860Scanner
        // reports itself as not connected.
        Environment.SetEnvironmentVariable("SETUPAPI_IMAGE_DEVICES", "CANON DR-C125 USB");
        Environment.SetEnvironmentVariable("A8100_PAGES", null);
        manager.ResetOwner(null);
        Assert.Equal(new[] { "CANON DR-C125 TWAIN" }, manager.ScannerList.Select(s => s.Name));
        Assert.False(ScannerManager.GetScannerConnect(new TS860Scanner(manager)));
    }

    /// <summary>
    /// The returned list is filled by the handler as Scan raises ImageAcquired, so it should be
    /// read after Scan returns.
    /// </summary>
    static List<ImageAcquiredEventArgs> Collect(Scanner scanner)
    {
        var acquired = new List<ImageAcquiredEventArgs>();
        scanner.ImageAcquired += (sender, e) => acquired.Add(e);
        return acquired;
    }

    [Fact]
    public void TwainScannerScansEveryPageInTheFeeder()
    {
        string[] files = { TestImages.WritePage(Path.Combine(root, "twain"), "a.bmp", 0), TestImages.WritePage(Path.Combine(root, "twain"), "b.bmp", 4) };
        Assert.True(manager.Initialize(null, ConfigPath));
        Scanner twain = manager.ScannerList.Single(s => s is TwainScanner);
        var acquired = Collect(twain);

        // Two pages in the feeder give a count of 2 and indexes 1 and 2. Each page arrives as JFIF
        // bytes that decode to JPEG at the source page's size.
        Assert.Equal(2, twain.Scan());
        Assert.Equal(new[] { 1, 2 }, acquired.Select(e => e.Index));
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(Drarodex.ScannerLibrary.ImageFormat.Jfif, acquired[i].Format);
            using (var image = Image.FromStream(new MemoryStream(acquired[i].Image)))
            using (var expected = Image.FromFile(files[i]))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg, image.RawFormat);
                Assert.Equal(expected.Size, image.Size);
            }
        }
    }

    [Fact]
    public void TS860ScansPagesCroppedToTheCardUntilThePaperRunsOutThenNeedsPaperOrTheReader()
    {
        string reader = Path.Combine(root, "reader");
        // The first card fills most of its page and is cropped; the second is too small to crop.
        var pages = new[] { GreyPages.Write(reader, "1.pgm", 0, blockWidth: 80, blockHeight: 70), GreyPages.Write(reader, "2.pgm", 2) };
        // These are the areas of each source page that the delivered image is compared with: the
        // 80x70 card at 15,10, and the whole 101x90 second page.
        var areas = new[] { new Rectangle(15, 10, 80, 70), new Rectangle(0, 0, 101, 90) };
        // Exif pages are JPEG files.
        string config = Path.Combine(root, "exif.xml");
        // The edited configuration goes into the test folder, so the file beside the assembly
        // stays unchanged.
        File.WriteAllText(config, File.ReadAllText(ConfigPath).Replace("Jfif", "Exif"));
        Assert.True(manager.Initialize(null, config));
        Scanner ts860 = manager.ScannerList.Single(s => s is TS860Scanner);
        var acquired = Collect(ts860);

        Assert.Equal(2, ts860.Scan());
        Assert.Equal(new[] { 1, 2 }, acquired.Select(e => e.Index));
        for (int i = 0; i < 2; i++)
            using (var image = Image.FromStream(new MemoryStream(acquired[i].Image)))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg, image.RawFormat);
                // A mean difference below 4 leaves room for JPEG loss.
                Assert.True(GreyPages.MeanDifference(image, pages[i], areas[i]) < 4);
            }
        // The second page, left uncropped, records nothing in ERRORS.
        Assert.Empty(ERRORS.Instance.Errors);

        // An empty feeder raises ScannerNoPaperException. Clearing the page variable turns the
        // failure into ScannerNotConnectedException.
        Assert.Throws<ScannerNoPaperException>(() => ts860.Scan());
        Environment.SetEnvironmentVariable("A8100_PAGES", null);
        Assert.Throws<ScannerNotConnectedException>(() => ts860.Scan());
    }

    [Fact]
    public void TS860CalibratesWithTheCalibrationSheet()
    {
        Assert.True(manager.Initialize(null, ConfigPath));
        Scanner ts860 = manager.ScannerList.Single(s => s is TS860Scanner);
        // Calibrating without a sheet throws. With a sheet, NeedsCalibration goes from true to
        // false and the sheet is used up.
        Assert.Throws<ScannerNoPaperException>(() => ts860.Calibrate());
        GreyPages.Write(Path.Combine(root, "reader"), "sheet.pgm", 0);
        Assert.True(ts860.NeedsCalibration);
        ts860.Calibrate();
        Assert.False(ts860.NeedsCalibration);
        Assert.False(ScannerController.IsPaperOn());
    }
}
