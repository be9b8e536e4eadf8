/*
 * Drives the ImageController singleton and ScannerController on images written to the controller's
 * temp bitmap file or built in memory, with failures recorded in the ERRORS singleton. Both are
 * shared instances, so the constructor turns OnMemory off and clears ERRORS, and Dispose closes
 * the image and clears A8100_PAGES. The TWAIN collection stops xUnit from running these tests in
 * parallel with other classes that share this state.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using GalroVel;
using Xunit;

/// <summary>The TS860 wrapper's page image and reader calls, through the card-reader and image-correction stand-ins.</summary>
[Collection("TWAIN")]
public class GalroVelTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "galrovel_" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// This is a shared singleton, so whatever one test leaves in it is visible to the next.
    /// </summary>
    readonly ImageController images = ImageController.Instance;

    public GalroVelTests()
    {
        Directory.CreateDirectory(folder);
        images.OnMemory = false;
        ERRORS.Instance.Reset();
    }

    public void Dispose()
    {
        images.Close();
        Environment.SetEnvironmentVariable("A8100_PAGES", null);
    }

    /// <summary>Writes a scan to the temp file: white, with a card (grey, a dark mark at its top left) at the given place.</summary>
    void WriteScan(Rectangle card)
    {
        // The 200x150 scan goes to TempBmpFileName, which CropBitmap reads and replaces with the
        // cropped card.
        using (var bmp = new Bitmap(200, 150, PixelFormat.Format24bppRgb))
        {
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Gray, card);
                g.FillRectangle(Brushes.Black, card.X, card.Y, 10, 10);
            }
            using (var f = new FileStream(images.TempBmpFileName, FileMode.Create))
                bmp.Save(f, ImageFormat.Bmp);
        }
    }

    [Fact]
    public void CropsTheCardThenRotatesAndWritesEachFormat()
    {
        WriteScan(new Rectangle(30, 20, 140, 110));
        // The card at 30,20 measures 140x110, so the cropped image is 140x110 with the black mark
        // at 0,0.
        Assert.True(images.CropBitmap());
        images.InitWithExistingFile(images.TempBmpFileName);
        Assert.Equal(new Size(140, 110), images.Image.Size);
        Assert.Equal(Color.Black.ToArgb(), images.Image.GetPixel(0, 0).ToArgb());

        // Rotating swaps the size to 110x140 and moves the top-left mark to the bottom-left pixel
        // at 0,139.
        images.Rotate(true);
        Assert.Equal(new Size(110, 140), images.Image.Size);
        Assert.Equal(Color.Black.ToArgb(), images.Image.GetPixel(0, 139).ToArgb());
        string rotated = Path.Combine(folder, "rotated.bmp");
        Assert.True(images.Save(rotated));
        using (var saved = Image.FromFile(rotated))
            Assert.Equal(new Size(110, 140), saved.Size);

        // Each tuple holds a format code, the extension CreateFile appends and the format expected
        // on disk. Code 9 writes an .exif file that decodes as JPEG.
        var formats = new[] { Tuple.Create(0, ".tif", ImageFormat.Tiff), Tuple.Create(2, ".bmp", ImageFormat.Bmp),
                              Tuple.Create(4, ".jpg", ImageFormat.Jpeg), Tuple.Create(7, ".png", ImageFormat.Png), Tuple.Create(9, ".exif", ImageFormat.Jpeg) };
        foreach (var format in formats)
        {
            Assert.True(images.CreateFile(Path.Combine(folder, "out", "card"), format.Item1, 90));
            images.Close();
            using (var written = Image.FromFile(Path.Combine(folder, "out", "card" + format.Item2)))
            {
                Assert.Equal(format.Item3, written.RawFormat);
                // Every written file has the cropped, unrotated size 140x110. So CreateFile does
                // not use the rotation applied above.
                Assert.Equal(new Size(140, 110), written.Size);
            }
        }
    }

    [Fact]
    public void CroppingAwayMostOfTheScanIsRecorded()
    {
        // A 20x15 card on a 200x150 scan is refused as too much cropping. The temp file keeps its
        // full 200x150 size.
        WriteScan(new Rectangle(90, 70, 20, 15));
        Assert.False(images.CropBitmap());
        var error = ERRORS.Instance.Errors.Single();
        Assert.Equal(ERRORS.Codes.CroppedTooMuch, error.Code);
        Assert.Contains("切り出し", error.Message);
        images.InitWithExistingFile(images.TempBmpFileName);
        Assert.Equal(new Size(200, 150), images.Image.Size);

        // Without a scan to crop the failure is recorded and reported.
        images.Close();
        images.DeleteTempFile();
        ERRORS.Instance.Reset();
        // With the temp file deleted, CropBitmap fails again, this time with the System code.
        Assert.False(images.CropBitmap());
        Assert.Equal(ERRORS.Codes.System, ERRORS.Instance.Errors.Single().Code);
    }

    [Fact]
    public void ColourAndBlackWhitePagesGetTheirBitmapHeader()
    {
        // Two lines of two pixels, given bottom line first: colour (3 bytes a pixel, BGR) and
        // black/white (1 bit a pixel, 1 white), each line padded to 4 bytes.
        var pages = new[] { Tuple.Create((short)4, new byte[] { 255, 0, 0, 255, 0, 0, 0, 0, 0, 0, 255, 0, 0, 255, 0, 0 }, Color.Blue),
                            Tuple.Create((short)2, new byte[] { 0xC0, 0, 0, 0, 0, 0, 0, 0 }, Color.White) };
        images.OnMemory = true;
        foreach (var page in pages)
        {
            images.OpenStream();
            // The last argument is the bytes per line: 8 for colour (6 pixel bytes and 2 padding)
            // and 4 for black and white.
            images.createBitmapHeader(2, 2, 300, page.Item1, page.Item2.Length / 2);
            images.addLine(2, 0, page.Item2.Length / 2, page.Item2);
            images.InitWithMemoryStream();
            Assert.Equal(new Size(2, 2), images.Image.Size);
            // The first line given becomes y=1. For colour, its bytes 255,0,0 make blue, while the
            // top line's second pixel 0,255,0 is green. For black and white, 0xC0 sets both bottom
            // pixels to white and the top line of zeros is black.
            Assert.Equal(page.Item3.ToArgb(), images.Image.GetPixel(1, 1).ToArgb());
            Assert.NotEqual(page.Item3.ToArgb(), images.Image.GetPixel(1, 0).ToArgb());
        }
    }

    [Fact]
    public void CleaningNeedsTheCleaningSheet()
    {
        // With an empty page folder DoClean fails with the Cleaning code. Once a page is present
        // it succeeds and takes the page, leaving no paper.
        Environment.SetEnvironmentVariable("A8100_PAGES", folder);
        Assert.False(ScannerController.DoClean());
        Assert.Equal(ERRORS.Codes.Cleaning, ERRORS.Instance.Errors.Single().Code);

        GreyPages.Write(folder, "cleaning.pgm", 0);
        Assert.True(ScannerController.DoClean());
        Assert.False(ScannerController.IsPaperOn());
    }
}
