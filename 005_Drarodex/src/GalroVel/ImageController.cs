/*
 * Builds a scanned image as a bottom-up BMP, in a memory stream or in a temp file beside the
 * document, then crops it through a native correction call and writes it out in the requested
 * format. A single shared instance holds the stream and the decoded bitmap between calls, so the
 * steps run in order: OpenStream, createBitmapHeader, addLine once per block, then optionally
 * CropBitmap, then CreateJpgFile or CreateFile. The last two decode the stream or temp file into
 * the bitmap that Rotate and Save work on. OnMemory picks memory or temp file and is checked again
 * by the crop and output steps. Exceptions caught inside their try blocks go to the shared error
 * list and come back as false.
 */
using System;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace GalroVel
{
    public class ImageController
    {
        /// <summary>
        /// Set lazily by Instance; the constructor reads Document.Instance.FileName, so a document
        /// with a file name must exist before the first access.
        /// </summary>
        private static ImageController _instance;
        /// <summary>
        /// Always temp.bmp in the document's folder; OpenStream deletes and recreates it, and in
        /// file mode the crop and output steps read it back.
        /// </summary>
        private String _tempFileName;

        /// <summary>
        /// A MemoryStream or a FileStream on the temp file, chosen by OnMemory when opened;
        /// createBitmapHeader and addLine write into it, and in memory mode the crop and output
        /// steps decode from it.
        /// </summary>
        private System.IO.Stream _stream = null;
        /// <summary>
        /// Decoded by InitWithExistingFile or InitWithMemoryStream; null before either runs and
        /// after Close.
        /// </summary>
        private Bitmap _bmp = null;

        /// <summary>
        /// Empty until CreateJpgFile succeeds, then the path of the last JPEG written.
        /// </summary>
        String _jpegFileName;

        //private constructor
        private ImageController()
        {
            _instance = null;
            // For a document at scans/job.xyz this gives scans/temp.bmp.
            _tempFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Document.Instance.FileName), "temp.bmp");
            _stream = null;
            _bmp = null;
            _jpegFileName = "";
        }

        //Singleton pattern implementation
        public static ImageController Instance
        {
            get
            {
                // Each later access returns the same object, so all callers share one stream and
                // bitmap.
                if (_instance == null)
                {
                    _instance = new ImageController();
                }

                return _instance;
            }
        }

        /// <summary>
        /// True keeps the image in a MemoryStream, false in the temp file. OpenStream, CropBitmap,
        /// CreateJpgFile and CreateFile all branch on it, so it should keep one value through a
        /// scan.
        /// </summary>
        public bool OnMemory { get; set; }

        public Bitmap Image
        {
            get { return _bmp; }
        }

        public string TempBmpFileName
        {
            get { return _tempFileName; }
        }

        public string JpegFileName
        {
            get { return _jpegFileName; }
        }

        public void OpenStream()
        {
            // Releases the stream and bitmap of a previous scan before a new one starts.
            Close();

            // Deleted in both modes, so no temp file from an earlier file-mode scan remains beside
            // the document.
            if (System.IO.File.Exists(_tempFileName))
            {
                System.IO.File.Delete(_tempFileName);
            }

            if (OnMemory)
            {
                _stream = new System.IO.MemoryStream();
            }
            else
            {
                // FileMode.Create creates the file or truncates it; the handle stays open until
                // Close or Save releases it.
                _stream = new System.IO.FileStream(_tempFileName, FileMode.Create);
            }
        }

        /// <summary>
        /// Can be called repeatedly; each part is released only when set and is then nulled.
        /// </summary>
        public void Close()
        {
            if (_stream != null)
            {
                _stream.Close();
                _stream.Dispose();
                _stream = null;
            }

            if (_bmp != null)
            {
                _bmp.Dispose();
                _bmp = null;
            }
        }

        public void InitWithExistingFile(string fileName)
        {
            Close();

            // The stream stays open because a GDI+ bitmap built from a stream needs that stream
            // for its whole lifetime; Close releases both together.
            _stream = new System.IO.FileStream(fileName, FileMode.Open, System.IO.FileAccess.Read);
            _bmp = new Bitmap(_stream);
        }

        /// <summary>
        /// Decodes whatever _stream currently holds; only the old bitmap is freed, because the
        /// stream is the source and must stay open.
        /// </summary>
        public void InitWithMemoryStream()
        {
            if (_bmp != null)
            {
                _bmp.Dispose();
                _bmp = null;
            }

            _bmp = new Bitmap(_stream);
        }

        public void Rotate(bool left)
        {
            // Rotate270 turns the image 90 degrees counterclockwise and Rotate90 turns it 90
            // degrees clockwise; a bitmap must already be decoded.
            _bmp.RotateFlip(left ? RotateFlipType.Rotate270FlipNone : RotateFlipType.Rotate90FlipNone);
        }

        /// <summary>
        /// The stream that the bitmap was read from is released after writing. Failures are added
        /// to the error list instead of being thrown.
        /// </summary>
        public bool Save(string fileName)
        {
            bool ok = true;

            try
            {
                _bmp.Save(fileName);
            }
            catch (System.Exception e)
            {
                ok = false;
                ERRORS.Instance.Errors.Add(new Error(ERRORS.Codes.System, e.Message));
            }

            // The stream is closed even when the save failed; the bitmap itself stays in _bmp.
            if (_stream != null)
            {
                _stream.Close();
                _stream = null;
            }

            return ok;
        }

        public void DeleteTempFile()
        {
            if (System.IO.File.Exists(_tempFileName))
            {
                System.IO.File.Delete(_tempFileName);
            }
        }

        /// <summary>
        /// Decodes the assembled scan, hands it to the native correction routine and, on success,
        /// writes the corrected image back where the output steps read it: into a new _stream or
        /// over the temp file.
        /// </summary>
        public bool CropBitmap()
        {
            bool ok = true;
            System.IO.Stream fs = null;
            IntPtr img = IntPtr.Zero;
            IntPtr bmpout = IntPtr.Zero;
            IntPtr pPalette = IntPtr.Zero;
            Bitmap bmp = null;
            IntPtr hbmp = IntPtr.Zero;
            NativeLibs.RECT rect;
            int result;
            int err;

            try
            {
                if (OnMemory)
                {
                    // Decoded straight from the shared stream that createBitmapHeader and addLine
                    // filled.
                    bmp = new Bitmap(_stream);
                }
                else
                {
                    // Read into memory, so the temp file is not held open when the result is
                    // saved over it.
                    fs = new MemoryStream(File.ReadAllBytes(_tempFileName));
                    bmp = new Bitmap(fs);
                }

                // GetHbitmap makes a separate GDI bitmap for the native routine; it is freed with
                // DeleteObject in finally.
                hbmp = bmp.GetHbitmap();

                pPalette = IntPtr.Zero;

                // The rectangle starts zeroed and is passed by reference for the native call to
                // fill.
                rect.left = 0;
                rect.top = 0;
                rect.right = 0;
                rect.bottom = 0;

                // Starting at -1 sends control to the default branch unless the native call sets
                // err to 1, 2 or 3.
                err = -1;

                result = NativeLibs.ScanCardImageCorrection(hbmp, pPalette, ref rect, ref bmpout, ref img, ref err);

                // err 1 to 3 means too much was cut away. Any other err, a nonzero result or a
                // null bmpout leaves the scan unchanged and still returns true.
                switch (err)
                {
                    case 1:
                    case 2:
                    case 3:
                        ERRORS.Instance.Errors.Add(new Error(ERRORS.Codes.CroppedTooMuch));
                        ok = false;
                        break;

                    default:
                        if ((result == 0) && (bmpout != IntPtr.Zero))
                        {
                            // img is passed as the palette handle; FromHbitmap copies the GDI
                            // bitmap into a managed image, so both handles can still be deleted in
                            // finally.
                            using (Image tempImage = System.Drawing.Image.FromHbitmap(bmpout, img))
                            {
                                if (OnMemory)
                                {
                                    // The corrected card replaces the scan in the stream
                                    // that later steps decode.
                                    _stream = new MemoryStream();
                                    tempImage.Save(_stream, ImageFormat.Bmp);
                                }
                                else
                                {
                                    tempImage.Save(_tempFileName);
                                }
                            }
                        }

                        break;
                }
            }
            catch (System.Exception e)
            {
                ok = false;
                ERRORS.Instance.Errors.Add(new Error(ERRORS.Codes.System, e.Message));
            }
            finally
            {
                // Frees everything that GetHbitmap and the native call produced, whether the
                // correction succeeded, was rejected or threw.
                if (bmp != null)
                {
                    bmp.Dispose();
                }

                if (bmpout != IntPtr.Zero)
                {
                    NativeLibs.DeleteObject(bmpout);
                }

                if (img != IntPtr.Zero)
                {
                    NativeLibs.DeleteObject(img);
                }

                if (hbmp != IntPtr.Zero)
                {
                    NativeLibs.DeleteObject(hbmp);
                }

                // Set only in file mode, where the temp file was read into memory.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }

            return ok;
        }


        /// <summary>
        /// Loads the current scan from _stream or the temp file into _bmp, then writes it as JPEG
        /// with the encoder's default settings.
        /// </summary>
        public bool CreateJpgFile(string fileName)
        {
            bool ok = true;

            if (OnMemory)
            {
                InitWithMemoryStream();
            }
            else
            {
                InitWithExistingFile(_tempFileName);
            }

            // The folder is created before the save so a new output path does not fail on a
            // missing directory.
            if (!Directory.Exists(Path.GetDirectoryName(fileName)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            }

            try
            {
                _bmp.Save(fileName, ImageFormat.Jpeg);
                // Recorded only after a successful save.
                _jpegFileName = fileName;
            }
            catch (System.Exception e)
            {
                ok = false;
                ERRORS.Instance.Errors.Add(new Error(ERRORS.Codes.CreateJpeg, e.Message));
            }

            return ok;
        }


        /// <summary>
        /// v_imagefile_format picks the encoder and the extension that replaces the one on
        /// v_imagefile_name, e.g. out/card.dat with format 7 becomes out/card.png. A value outside
        /// 0 to 9 matches no case, writes nothing and still returns true.
        /// </summary>
        public bool CreateFile(string v_imagefile_name, int v_imagefile_format, int v_jpeg_quality)
        {
            bool ok = true;
            if (OnMemory)
            {
                InitWithMemoryStream();
            }
            else
            {
                InitWithExistingFile(_tempFileName);
            }

            string outFile = v_imagefile_name;

            if (!Directory.Exists(Path.GetDirectoryName(v_imagefile_name)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(v_imagefile_name));
            }

            try
            {
                // Formats 1, 2, 3, 5 and 8 all write BMP data under different extensions, and 0
                // and 6 both write TIFF.
                switch (v_imagefile_format)
                {
                    case 0:
                        outFile = Path.ChangeExtension(v_imagefile_name, ".tif");
                        _bmp.Save(outFile, ImageFormat.Tiff);
                        break;
                    case 1:
                        outFile = Path.ChangeExtension(v_imagefile_name, ".pic");
                        _bmp.Save(outFile, ImageFormat.Bmp);
                        break;
                    case 2:
                        outFile = Path.ChangeExtension(v_imagefile_name, ".bmp");
                        _bmp.Save(outFile, ImageFormat.Bmp);
                        break;
                    case 3:
                        outFile = Path.ChangeExtension(v_imagefile_name, ".xbm");
                        _bmp.Save(outFile, ImageFormat.Bmp);
                        break;
                    case 4:
                        ImageCodecInfo myImageCodecInfo = null;
                        // Searches the installed encoders for the JPEG one, because the quality
                        // parameter needs an explicit codec.
                        ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();

                        foreach (ImageCodecInfo myImageCodecInfoItem in encoders)
                        {
                            if (myImageCodecInfoItem.FormatID == ImageFormat.Jpeg.Guid)
                            {
                                myImageCodecInfo = myImageCodecInfoItem;
                                break;
                            }
                        }

                        Encoder myEncoder;
                        EncoderParameters myEncoderParameters;
                        EncoderParameter myEncoderParameter;

                        myEncoder = Encoder.Quality;
                        myEncoderParameters = new EncoderParameters(1);
                        // Quality goes in as a long, e.g. 75; the GDI+ JPEG encoder takes 0 to
                        // 100, higher meaning less compression.
                        myEncoderParameter = new EncoderParameter(myEncoder, (long)v_jpeg_quality);
                        myEncoderParameters.Param[0] = myEncoderParameter;
                        outFile = Path.ChangeExtension(v_imagefile_name, ".jpg");
                        _bmp.Save(outFile, myImageCodecInfo, myEncoderParameters);
                        break;
                    case 5:
                        outFile = Path.ChangeExtension(v_imagefile_name, ".fpx");
                        _bmp.Save(outFile, ImageFormat.Bmp);
                        break;
                    case 6:
                        outFile = Path.ChangeExtension(v_imagefile_name, ".tif");
                        _bmp.Save(outFile, ImageFormat.Tiff);
                        break;
                    case 7:
                        outFile = Path.ChangeExtension(v_imagefile_name, ".png");
                        _bmp.Save(outFile, ImageFormat.Png);
                        break;
                    case 8:
                        outFile = Path.ChangeExtension(v_imagefile_name, ".spiff");
                        _bmp.Save(outFile, ImageFormat.Bmp);
                        break;
                    case 9:
                        outFile = Path.ChangeExtension(v_imagefile_name, ".exif");
                        // An Exif file is a JPEG file; GDI+ has no Exif encoder.
                        _bmp.Save(outFile, ImageFormat.Jpeg);
                        break;
                }
            }
            catch (System.Exception e)
            {
                ok = false;
                ERRORS.Instance.Errors.Add(new Error(ERRORS.Codes.CreateFile, e.Message));
            }
            return ok;
        }
        
        /// <summary>
        /// Pack = 1 keeps the fields back to back, so the header is 14 bytes as the BMP format
        /// needs; default alignment would pad after bfType and give 16.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct T_BITMAPFILEHEADER
        {
            public UInt16 bfType;
            public UInt32 bfSize;
            public UInt16 bfReserved1;
            public UInt16 bfReserved2;
            public UInt32 bfOffBits;
        }

        /// <summary>
        /// Packed to 40 bytes, the size biSize reports.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct T_BMPINFOHEADER
        {
            public UInt32 biSize;
            public UInt32 biWidth;
            public UInt32 biHeight;
            public UInt16 biPlanes;
            public UInt16 biBitCount;
            public UInt32 biCompression;
            public UInt32 biSizeImage;
            public UInt32 biXPixPerMeter;
            public UInt32 biYPixPerMeter;
            public UInt32 biClrUsed;
            public UInt32 biClrImportant;
        }

        /// <summary>
        /// One four-byte palette entry in blue, green, red, reserved order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct T_RGBQUAD
        {
            public byte rgbBlue;
            public byte rgbGreen;
            public byte rgbRed;
            public byte rgbReserved;
        };

        /// <summary>
        /// Writes the BMP file header, info header and palette at the start of _stream, then grows
        /// the stream to the full file size so addLine can fill pixel rows from the end backwards.
        /// OpenStream must run first; an unknown nColorMode returns before anything is written.
        /// </summary>
        public unsafe void createBitmapHeader(uint nImgW, uint nImgH, short nDPI, short nColorMode, int nBytesPerLine)
        {
            T_BITMAPFILEHEADER bmpfhFileHeader;

            // File-type signature at the start of every BMP file.
            bmpfhFileHeader.bfType = 0x4d42;
            // bfSize and bfOffBits are filled in once the palette length is known.
            bmpfhFileHeader.bfSize = 0;
            bmpfhFileHeader.bfReserved1 = 0;
            bmpfhFileHeader.bfReserved2 = 0;

            T_BMPINFOHEADER bmpihInfoHeader;

            bmpihInfoHeader.biSize = (UInt32)(sizeof(T_BMPINFOHEADER));
            bmpihInfoHeader.biWidth = nImgW;
            // A positive height marks the rows as stored bottom-up, which is why addLine writes
            // from the end.
            bmpihInfoHeader.biHeight = nImgH;
            bmpihInfoHeader.biPlanes = 1;

            switch (nColorMode)
            {
                case NativeLibs.Constants.SCAN_BW_MODE:         //black/white

                    bmpihInfoHeader.biBitCount = 1;
                    break;

                case NativeLibs.Constants.SCAN_GREY_MODE:         //gray scale

                    bmpihInfoHeader.biBitCount = 8;
                    break;

                case NativeLibs.Constants.SCAN_TRUECOLOR_MODE:         //color

                    bmpihInfoHeader.biBitCount = 24;
                    break;

                case 64:        //indexed color

                    bmpihInfoHeader.biBitCount = 8;
                    break;

                default:
                    return;
            }

            bmpihInfoHeader.biCompression = 0;
            bmpihInfoHeader.biSizeImage = 0;
            // Converts dots per inch to pixels per metre with integer division: 300 dpi gives
            // 3000000 / 254 = 11811.
            bmpihInfoHeader.biXPixPerMeter = (UInt32)(nDPI * 10000 / 254);
            bmpihInfoHeader.biYPixPerMeter = (UInt32)(nDPI * 10000 / 254);
            bmpihInfoHeader.biClrUsed = 0;
            bmpihInfoHeader.biClrImportant = 0;

            T_RGBQUAD[] rgb;
            // 24-bit colour has no palette; 1-bit black/white has black and white.
            rgb = new T_RGBQUAD[bmpihInfoHeader.biBitCount == 24 ? 0 : 1 << bmpihInfoHeader.biBitCount];
            int i;

            // Modes 1 and 64 both get the same grey ramp palette.
            switch (bmpihInfoHeader.biBitCount)
            {
                // Every mode that gets this far has 1, 8 or 24 bits, so the headers are written;
                // for 24 bits the palette loop runs zero times.
                case 1:
                case 24:
                case 8: // 8 bit grayscale palette
                    for (i = 0; i < rgb.Length; i++)
                    {
                        // Spreads grey levels evenly from 0 to 255: with 256 entries entry i gets
                        // i, with 2 entries they are 0 and 255.
                        rgb[i].rgbBlue = (byte)(i * 255 / (rgb.Length - 1));
                        rgb[i].rgbGreen = rgb[i].rgbBlue;
                        rgb[i].rgbRed = rgb[i].rgbBlue;
                        rgb[i].rgbReserved = 0;
                    }

                    // fill in long values in bitmap header
                    bmpfhFileHeader.bfOffBits = (UInt32)(sizeof(T_BITMAPFILEHEADER) + bmpihInfoHeader.biSize + (sizeof(T_RGBQUAD) * rgb.Length));
                    // bfOffBits is 14 + 40 + 4 per palette entry: 54 for 24-bit, 1078 for 8-bit,
                    // 62 for 1-bit. bfSize adds lines times height, e.g. 54 + 300 * 200 = 60054.
                    bmpfhFileHeader.bfSize = (UInt32)(bmpfhFileHeader.bfOffBits + nBytesPerLine * nImgH);
                    int rawsize;
                    rawsize = Marshal.SizeOf(bmpfhFileHeader);
                    Byte[] rawdatas;
                    rawdatas = new byte[rawsize];
                    GCHandle handle;
                    // Each struct is copied into a pinned byte array by StructureToPtr so its
                    // exact packed bytes can be written; the handle is freed after each write.
                    handle = GCHandle.Alloc(rawdatas, GCHandleType.Pinned);
                    IntPtr buffer;
                    buffer = handle.AddrOfPinnedObject();
                    Marshal.StructureToPtr(bmpfhFileHeader, buffer, false);
                    _stream.Write(rawdatas, 0, rawsize);

                    handle.Free();

                    rawsize = Marshal.SizeOf(bmpihInfoHeader);
                    rawdatas = new byte[rawsize];
                    handle = GCHandle.Alloc(rawdatas, GCHandleType.Pinned);
                    buffer = handle.AddrOfPinnedObject();
                    Marshal.StructureToPtr(bmpihInfoHeader, buffer, false);
                    _stream.Write(rawdatas, 0, rawsize);

                    handle.Free();

                    foreach (T_RGBQUAD i2 in rgb)
                    {
                        rawsize = Marshal.SizeOf(i2);
                        rawdatas = new byte[rawsize];
                        handle = GCHandle.Alloc(rawdatas, GCHandleType.Pinned);
                        buffer = handle.AddrOfPinnedObject();
                        Marshal.StructureToPtr(i2, buffer, false);
                        _stream.Write(rawdatas, 0, rawsize);

                        handle.Free();
                    }

                    break;
            }

            // One zero byte at bfSize - 1 extends the stream to the full file length, so the pixel
            // area exists before any rows arrive; the position is left at the end, where addLine
            // starts.
            _stream.Seek((bmpfhFileHeader.bfSize - 1), SeekOrigin.Begin);
            _stream.Write(new byte[1], 0, 1);
            _stream.Seek(0, SeekOrigin.End);
        }       

        /// <summary>
        /// Seeks back from the current position over the previous block and the current one, then
        /// writes the current block, so blocks land from the end towards the header. With 300-byte
        /// lines, blocks of 10 and 0 for the previous block on the first call, the first write
        /// covers the last 3000 bytes and leaves the position at the end; the second call, passing
        /// 10, seeks back 6000 and writes just before the first block.
        /// </summary>
        public void addLine(long lImgLinePerBlock, long lImgLineOfLastBlock, int nBytesPerLine, byte[] data)
        {
            // write image data, upside down
            _stream.Seek((-(lImgLinePerBlock + lImgLineOfLastBlock) * nBytesPerLine), SeekOrigin.Current);
            // data must hold at least nBytesPerLine * lImgLinePerBlock bytes; that count is cast
            // to int.
            _stream.Write(data, 0, (int)(nBytesPerLine * lImgLinePerBlock));
        }
    }    
}
