// The example: the start of these libraries. It scans with every connected scanner, uploads the
// cards to the card service, sends one to the v1.0 server and prints a TWAIN source's command table.
// The card service and the v1.0 server are the stand-ins under stubs/, started and stopped here;
// the scanners are the native stand-ins, fed with card pages that this program draws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using bizcardCommon;
using com.soltatro.twain_dll;
using Drarodex.ScannerLibrary;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Account;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Auth;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Upload;

static class Program
{
    static int Main(string[] args)
    {
        // The work folder is the first argument made absolute, or bizcard_example under the temp
        // folder; the feeders, scans and both servers' storage are all placed under it.
        string work = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "bizcard_example"));
        string scans = Path.Combine(work, "scans");
        // PrepareScanners draws fresh feeder pages and sets the device and page-folder environment
        // variables before any ScannerManager is created or initialized.
        PrepareScanners(work);
        Directory.CreateDirectory(scans);

        Console.WriteLine("== 1. Scanners");
        var cards = new List<string>();
        using (var manager = new ScannerManager())
        {
            // The scanner configuration is read from the folder that holds the ScannerManager
            // assembly, not from the work folder.
            string config = Path.Combine(Path.GetDirectoryName(typeof(ScannerManager).Assembly.Location), "ScannerConfiguration.xml");
            // Initialize takes a null owner here and returns a boolean, which is printed rather
            // than checked, so the scan loop still runs when it fails.
            Console.WriteLine("Initialize: " + manager.Initialize(null, config));
            Console.WriteLine("Scanners: " + string.Join(", ", manager.ScannerList));
            Console.WriteLine("Connected: " + string.Join(", ", manager.ConnectedScannerList));
            // The loop runs over a copy of the connected list, so it does not depend on that list
            // staying the same while each scanner scans.
            foreach (Scanner scanner in manager.ConnectedScannerList.ToList())
            {
                // The handler is attached before Scan and is raised once per page. Each page
                // becomes ScannerType_Index.jpg, so the first page from a scanner of type CanonDR
                // is saved as CanonDR_1.jpg. The .jpg name is used whatever e.Format says.
                scanner.ImageAcquired += (sender, e) =>
                {
                    string file = Path.Combine(scans, scanner.ScannerType + "_" + e.Index + ".jpg");
                    File.WriteAllBytes(file, e.Image);
                    cards.Add(file);
                    // The bytes are decoded only to print the page's width and height. The file on
                    // disk is exactly e.Image.
                    using (var image = Image.FromStream(new MemoryStream(e.Image)))
                        Console.WriteLine("  " + scanner + " page " + e.Index + ": " + e.Format + " " + image.Width + "x" + image.Height + ", " + e.Image.Length + " bytes -> " + file);
                };
                // Scan returns the page count. By then the handler above has run for each page, so
                // cards already holds their files.
                Console.WriteLine(scanner + ": " + scanner.Scan() + " page(s)");
            }
        }

        Console.WriteLine("== 2. Card service");
        int port = FreePort();
        CardService service = CardService.Start(port, Path.Combine(work, "card_service"));
        // The finally block stops the card service even when an upload call throws, for example a
        // ConnectException.
        try
        {
            CardServiceUpload("http://127.0.0.1:" + port, cards);
        }
        finally
        {
            service.Stop();
        }

        Console.WriteLine("== 3. v1.0 server");
        // Unlike the card service, this server listens on the fixed loopback port 443, so that
        // port must be free.
        SelriliaServer server = SelriliaServer.Start("http://127.0.0.1:443/", Path.Combine(work, "selrilia"));
        try
        {
            // The access token from this call authorises both the upload and the account query
            // below.
            var token = new AuthClient("http://127.0.0.1").GetAccessToken(new GetAccessTokenRequest { ClientKey = "demo-client", ClientSecret = "demo-secret" });
            Console.WriteLine("GetAccessToken: " + token.Status + ", server " + token.ServerAddress);
            // cards[0] requires at least one page from step 1. Its bytes are sent as they are.
            var upload = new UploadClient("http://127.0.0.1").UploadFile(new UploadFileRequest { AccessToken = token.AccessToken, BinaryData = File.ReadAllBytes(cards[0]) });
            Console.WriteLine("UploadFile: " + upload.Status + ", file " + upload.FileID);
            var account = new AccountClient("http://127.0.0.1").GetAccountInformation(new GetAccountInformationRequest { AccessToken = token.AccessToken });
            // AmountDataList is a list of name and value pairs, printed as "name value" separated
            // by commas.
            Console.WriteLine("GetAccountInformation: " + account.Status + ", " + string.Join(", ", account.AmountDataList.Select(a => a.Name + " " + a.Value)));
        }
        finally
        {
            server.Stop();
        }

        Console.WriteLine("== 4. TWAIN settings");
        // The settings file is expected beside the executable. classParameter reports load
        // problems through ErrorEvent.
        var parameters = new classParameter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "twain_settings.xml"));
        parameters.ErrorEvent += message => Console.WriteLine("settings error: " + message);
        // LoadDataTableFromKeyString returns null when loading fails, and then no command table is
        // built. Otherwise only rows whose data source name matches exactly are listed.
        if (parameters.LoadDataTableFromKeyString("Settings") != null)
            foreach (DataRow row in parameters.CreateCommandTable("CANON DR-C125 TWAIN").Rows)
                Console.WriteLine("  " + row["command"] + " (" + row["valuetype"] + ") = " + row["value"] + "  " + row["comment"]);
        return 0;
    }

    /// <summary>
    /// Runs a whole card-service session: a refused login, the real login, the organisation and
    /// trial queries, then one upload batch. Each call returns a Hashtable keyed by field name, and
    /// a null Hashtable means no answer came back.
    /// </summary>
    static void CardServiceUpload(string url, List<string> cards)
    {
        var api = new webAPIProcess();
        // A wrong password comes back as a result with a non-NoError status code; it does not
        // throw. The message below therefore prints whenever the refusal works.
        Hashtable refused = api.doLogin("taro@example.test", "wrong-password", url, "1.0", "");
        if (refused == null || (int)refused["statusCode"] != Const.NoError)
            Console.WriteLine("Login with a wrong password refused: " + (refused == null ? "no answer" : refused["statusCode"] + " " + refused["errorMessage"]));

        // This is the password the service accepts. It contains '+', '&' and non-ASCII characters.
        Hashtable login = api.doLogin("taro@example.test", "taro+pass&名刺", url, "1.0", "");
        if (login == null || (int)login["statusCode"] != Const.NoError)
        {
            Console.WriteLine("Login refused: " + (login == null ? "no answer" : login["statusCode"] + " " + login["errorMessage"]));
            // Without a login there is no session cookie, so the rest of this step is skipped and
            // the program moves on to step 3.
            return;
        }
        // The cookie carries the session. Calls made with a missing or unknown cookie get null
        // back.
        string cookie = (string)login["cookie"];
        Console.WriteLine("Login: status " + login["statusCode"] + ", employee " + login["employeeCode"] + ", group " + login["groupid"]);

        // The "depart" entry is a DataTable with one row per employee, and every employee code in
        // it becomes a receiver of the batch.
        DataTable organisation = (DataTable)api.getOrganization("taro@example.test", "1.0", url, cookie)["depart"];
        var receivers = new ArrayList();
        foreach (DataRow row in organisation.Rows)
        {
            Console.WriteLine("  " + row["employeeCode"] + " " + row["employeeName"] + " <" + row["email"] + "> " + row["departName"]);
            receivers.Add(row["employeeCode"]);
        }
        Console.WriteLine("Trial: " + api.getTrial(url, cookie)["trial"] + ", remaining " + api.getTrialCount(url, cookie)["trial"]);

        // The batch is opened with today's date as eight digits (year, month, day) and the number
        // of cards to come. The tranid and send_date it returns must be repeated in every later
        // upload call.
        Hashtable start = api.doUploadStart("taro@example.test", "taro+pass&名刺", url, cookie, DateTime.Now.ToString("yyyyMMdd"), receivers, "example", "1.0", cards.Count, 0, "example batch");
        Console.WriteLine("Upload start: status " + start["statusCode"] + ", tranid " + start["tranid"]);
        foreach (string card in cards)
        {
            // Each card is sent by its folder and file name. The last two arguments are null.
            Hashtable up = api.doUpload("taro@example.test", "taro+pass&名刺", url, cookie, (string)start["send_date"], (int)start["tranid"], "1.0", Path.GetDirectoryName(card), Path.GetFileName(card), null, null);
            Console.WriteLine("Upload " + Path.GetFileName(card) + ": status " + up["statusCode"] + ", card id " + up["cardid"]);
        }
        // The count given here must equal the number of cards uploaded. A mismatch ends in a
        // ServerError status.
        Hashtable end = api.doUploadEnd("taro@example.test", "taro+pass&名刺", cookie, (string)start["send_date"], url, (int)start["tranid"], cards.Count, "1.0");
        Console.WriteLine("Upload end: status " + end["statusCode"]);
    }

    /// <summary>Plugs in the scanners: two card pages in the TWAIN feeder and two in the card reader.</summary>
    static void PrepareScanners(string work)
    {
        // Both feeder folders are deleted and created again, so pages left from an earlier run are
        // not scanned a second time.
        string twain = Path.Combine(work, "twain_feeder"), reader = Path.Combine(work, "ts860_feeder");
        foreach (string folder in new[] { twain, reader })
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
        }
        // Each card is drawn once and written twice: as a BMP for the TWAIN feeder and as a PGM
        // for the card reader.
        for (int i = 0; i < 2; i++)
        {
            using (var card = DrawCard(i))
            {
                card.Save(Path.Combine(twain, "card" + i + ".bmp"), System.Drawing.Imaging.ImageFormat.Bmp);
                WritePgm(card, Path.Combine(reader, "card" + i + ".pgm"));
            }
        }
        // The device list separates names with ';'. The other two variables point each feeder at
        // its page folder.
        Environment.SetEnvironmentVariable("SETUPAPI_IMAGE_DEVICES", "TravelScan 860;CANON DR-C125 USB");
        Environment.SetEnvironmentVariable("TWAIN_STANDIN_PAGES", twain);
        Environment.SetEnvironmentVariable("A8100_PAGES", reader);
    }

    static Bitmap DrawCard(int n)
    {
        // The card is 364x220 and white, with a dark blue square. It has four black bars, 200,
        // 170, 140 and 110 pixels wide. Each bar is moved down by n*5, so card 1's bars start at y
        // 35 instead of 30 and the two pages differ.
        var card = new Bitmap(364, 220, PixelFormat.Format24bppRgb);
        using (var g = Graphics.FromImage(card))
        {
            g.Clear(Color.White);
            g.FillRectangle(Brushes.DarkBlue, 20, 20, 60, 60);
            for (int line = 0; line < 4; line++)
                g.FillRectangle(Brushes.Black, 100, 30 + line * 30 + n * 5, 200 - line * 30, 8);
        }
        return card;
    }

    /// <summary>The card as the reader sees it: on the reader's dark background, 20 pixels in from each edge.</summary>
    static void WritePgm(Bitmap card, string path)
    {
        const int margin = 20;
        using (var f = File.Create(path))
        {
            // This is a binary greyscale PGM header (P5, width, height, maximum 255). A 364x220
            // card gives a 404x260 image.
            byte[] header = System.Text.Encoding.ASCII.GetBytes("P5\n" + (card.Width + 2 * margin) + " " + (card.Height + 2 * margin) + "\n255\n");
            f.Write(header, 0, header.Length);
            // Pixels in the 20-pixel border are written as 40. Pixels inside are the card's
            // brightness scaled to 0..255 and truncated, so white gives 255.
            for (int y = -margin; y < card.Height + margin; y++)
                for (int x = -margin; x < card.Width + margin; x++)
                    f.WriteByte(x < 0 || y < 0 || x >= card.Width || y >= card.Height ? (byte)40 : (byte)(card.GetPixel(x, y).GetBrightness() * 255));
        }
    }

    static int FreePort()
    {
        // Binding to port 0 lets the system choose a free loopback port. The port is read, the
        // listener is released, and the number is handed to the caller.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
