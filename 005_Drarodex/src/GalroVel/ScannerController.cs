/*
 * Static wrappers over NativeLibs scanner calls. On failure they add an entry to the shared
 * ERRORS.Instance.Errors list and return false instead of throwing. DoScan marshals a
 * set_attribute struct to unmanaged memory, starts a scan and computes a line width padded to 4
 * bytes. It then reads the page in blocks of up to LINE_PER_BLOCK lines into ImageController,
 * which is opened and given a bitmap header first. Its finally block frees the struct memory,
 * closes ImageController unless it holds the image in memory, and ends the page and scan on the
 * device.
 */
namespace GalroVel
{
    public class ScannerController
    {
        //--------------指定したデバイスが存在するかを調べる
        public static bool HasScanner()
        {
            // A missing device adds the HasScanner error code before returning false.
            if (!NativeLibs.IO_HasScanner(NativeLibs.Constants.DEVICE_NAME))
            {
                ERRORS.Instance.Errors.Add(new Error(ERRORS.Codes.HasScanner));
                return false;
            }
            return true;
        }

        //--------------原稿は挿入済みか確認する
        public static bool IsPaperOn()
        {
            return NativeLibs.IO_IsPaperOn();
        }

        //--------------要キャリブレーション確認
        public static bool IsCalibrationNeeded()
        {
            return NativeLibs.IO_IsCalibrationNeeded();
        }
        //--------------キャリブレーション開始
        public static bool DoCalibrate()
        {
            // On success, the extra feed below runs only after calibration has returned true.
            if (!NativeLibs.IO_CalibrateScanner(0))
            {
                ERRORS.Instance.Errors.Add(new Error(ERRORS.Codes.Calibrate));
                return false;
            }
            NativeLibs.IO_FeedOn_S(3000);   // 用紙排紙のために 3 秒間給紙
            return true;
        }
        //--------------クリーニング開始
        public static bool DoClean()
        {
            if (!NativeLibs.IO_Clean())
            {
                ERRORS.Instance.Errors.Add(new Error(ERRORS.Codes.Cleaning));
                return false;
            }
            return true;
        }
        //--------------読取開始
        public static bool DoScan(short resolution, short left, short top, short right, short bottom
                                 , short brightness, short contrast, short gamma, short highlight, short shadow)
        {
            bool successScan = true;
            NativeLibs.IO_FeedOn();

            long read_width = 0;
            long read_height = 0;
            long remain_height = 0;
            long read_line = 0;
            long start_line = 0;
            int line_bytes = 0;
            NativeLibs.set_attribute attr = new NativeLibs.set_attribute();
            attr.resolution = resolution;
            attr.scan_mode = NativeLibs.Constants.SCAN_GREY_MODE;
            attr.left = left;
            attr.top = top;
            attr.right = right;
            attr.bottom = bottom;
            attr.brightness = brightness;
            attr.contrast = contrast;
            attr.gamma = gamma;
            attr.highlight = highlight;
            attr.shadow = shadow;
            //qualityscan = normal
            attr.qualityscan = 1;

            //Get memory
            System.IntPtr attr_ptr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(
                System.Runtime.InteropServices.Marshal.SizeOf(attr));
            // Fresh memory holds no earlier struct, so nothing is released first. Changes made to
            // attr after this line are not seen by the native calls that read attr_ptr.
            System.Runtime.InteropServices.Marshal.StructureToPtr(attr, attr_ptr, false);

            try
            {
                // Each step that fails throws an exception carrying the step's name. The catch
                // turns it into a System error entry and a false result.
                if (1 != NativeLibs.IO_StartScan()) throw new System.Exception("StartScan");
                if (false == NativeLibs.IO_GetPageDimension(attr_ptr, ref read_width, ref read_height)) throw new System.Exception("GetPageDimension");
                if (false == NativeLibs.IO_StartScanPage(attr_ptr, ref read_width, ref read_height)) throw new System.Exception("StartScanPage");

                if (NativeLibs.Constants.SCAN_BW_MODE == attr.scan_mode) // B/W のみ用の設定
                {
                    // One bit per pixel, rounded up to whole bytes and then up to a multiple of 4.
                    // Width 100 gives 107/8 = 13, then 16, which stays 16.
                    line_bytes = (int)(read_width + 7) / 8 + 3;
                    line_bytes = line_bytes / 4 * 4; // 4byte になるように切り捨て
                }
                else
                {
                    // One byte per pixel, rounded up to a multiple of 4. Width 1001 gives 1004,
                    // and width 1000 stays 1000.
                    line_bytes = (int)(read_width + 3);
                    line_bytes = line_bytes / 4 * 4; // 4byte になるように切り捨て
                }

                //--------------ここからが読み取られたデータを処理するところです-------------
                //ファイルを開くか、ストリーム
                ImageController.Instance.OpenStream();
                // The header is written from the page dimensions before any line data is added.
                ImageController.Instance.createBitmapHeader((uint)read_width, (uint)read_height, attr.resolution, attr.scan_mode, line_bytes);

                remain_height = read_height;
                while (remain_height > 0)
                {
                    //--------------読み込み
                    System.IntPtr piImageBlock = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(NativeLibs.Constants.LINE_PER_BLOCK * line_bytes);
                    // Asks for the smaller of LINE_PER_BLOCK and the lines still to read. With
                    // remain_height 30 and a larger block size, 30 lines are requested.
                    read_line = NativeLibs.IO_GetImageBlock(
                        piImageBlock,
                        (short)((NativeLibs.Constants.LINE_PER_BLOCK <= remain_height) ? NativeLibs.Constants.LINE_PER_BLOCK : remain_height),
                        attr_ptr,
                        read_width,
                        read_height
                    );
                    // Zero or negative lines would never drain remain_height, so the loop stops by
                    // throwing instead, after freeing the block buffer.
                    if (read_line <= 0)
                    {
                        System.Runtime.InteropServices.Marshal.FreeCoTaskMem(piImageBlock);
                        throw new System.Exception(Resource.ERR_GENERAL_SCAN);
                    }
                    // Clamps an over-large count to the requested count, so the copy below never
                    // reads past the LINE_PER_BLOCK * line_bytes buffer.
                    if (read_line > NativeLibs.Constants.LINE_PER_BLOCK) read_line = (short)((NativeLibs.Constants.LINE_PER_BLOCK <= remain_height) ? NativeLibs.Constants.LINE_PER_BLOCK : remain_height);

                    byte[] lpbyData = new byte[read_line * line_bytes];
                    // Copies exactly read_line padded lines into managed memory before the
                    // unmanaged block is freed.
                    System.Runtime.InteropServices.Marshal.Copy(piImageBlock, lpbyData, 0, (int)read_line * line_bytes);
                    ImageController.Instance.addLine(read_line, start_line, line_bytes, lpbyData);


                    //一時保存エリアからメモリー開放
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(piImageBlock);

                    // The loop ends once the page height has been consumed.
                    remain_height -= read_line;
                    start_line = read_line;
                }
            }
            catch (System.Exception e)
            {
                // The exception message is recorded with the System code, and the method returns
                // false.
                successScan = false;
                ERRORS.Instance.Errors.Add(new Error(ERRORS.Codes.System, e.Message));
            }
            finally
            {
                //Free memory
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(attr_ptr);
                // The stream is kept open only when ImageController holds the image in memory.
                if (!ImageController.Instance.OnMemory)
                {
                    ImageController.Instance.Close();
                }
                // Runs after failures too, so the device feeds the page out and ends the page and
                // the scan in this order.
                NativeLibs.IO_FeedPage();
                NativeLibs.IO_EndScanPage();
                NativeLibs.IO_EndScan();
            }
            return successScan;
        }
    }
}
