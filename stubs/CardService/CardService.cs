// Stand-in for the card web service that bizcardCommon.webAPIProcess posts to. It is not that
// service: a small HttpListener program on a loopback port that answers the same paths with the
// JSON keys the ResInfo* classes read, keeps PLAY_SESSION sessions (Set-Cookie only on
// /authenticate, where a session starts), checks the id and password of an upload batch, takes
// its users from users.tsv and stores uploaded cards under a folder (one sub-folder per transfer
// id).
// Start: mono CardService.exe PORT [card folder]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

public class CardService
{
    class User
    {
        public string Email, Password, EmployeeCode, DepartCode, DepartName, GroupCode, Trial, Remaining, FullName;
    }

    class Batch
    {
        public User Owner;
        public int CardCount;
        public int Received;
    }

    readonly HttpListener listener = new HttpListener();
    readonly List<User> users = new List<User>();
    readonly Dictionary<string, User> sessions = new Dictionary<string, User>();
    readonly Dictionary<int, Batch> batches = new Dictionary<int, Batch>();
    readonly string cardFolder;
    int lastTranId, lastCardId;

    public string CardFolder { get { return cardFolder; } }

    public static void Main(string[] args)
    {
        var service = Start(int.Parse(args[0]), args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "card_service"));
        Console.WriteLine("card service stand-in on http://127.0.0.1:" + args[0] + "/; press Enter to stop");
        Console.ReadLine();
        service.Stop();
    }

    public static CardService Start(int port, string cardFolder)
    {
        var service = new CardService(port, cardFolder);
        service.listener.Start();
        new System.Threading.Thread(service.Serve) { IsBackground = true }.Start();
        return service;
    }

    CardService(int port, string cardFolder)
    {
        this.cardFolder = cardFolder;
        Directory.CreateDirectory(cardFolder);
        string data = Path.Combine(Path.GetDirectoryName(typeof(CardService).Assembly.Location), "users.tsv");
        foreach (var line in File.ReadAllLines(data).Where(l => l.Length > 0 && !l.StartsWith("#")))
        {
            var f = line.Split('\t');
            users.Add(new User { Email = f[0], Password = f[1], EmployeeCode = f[2], DepartCode = f[3], DepartName = f[4], GroupCode = f[5], Trial = f[6], Remaining = f[7], FullName = f[8] });
        }
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public void Stop()
    {
        listener.Close();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch (Exception) { return; }
            try
            {
                string json;
                lock (this) json = Handle(ctx);
                if (json != null)
                {
                    byte[] body = Encoding.UTF8.GetBytes(json);
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                }
            }
            catch (Exception e) { ctx.Response.StatusCode = 500; Console.Error.WriteLine(e); }
            finally { ctx.Response.Close(); }
        }
    }

    static string Quote(string s)
    {
        return s == null ? "null" : "\"" + HttpUtility.JavaScriptStringEncode(s) + "\"";
    }

    /// <summary>Answers one request: the JSON body, or null with the HTTP status set.</summary>
    string Handle(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath;
        if (path == "/authenticate")
        {
            NameValueCollection form = ReadForm(ctx.Request);
            User user = users.FirstOrDefault(u => u.Email == form["email"]);
            string session = Guid.NewGuid().ToString("N");
            ctx.Response.AddHeader("Set-Cookie", "PLAY_SESSION=" + session + "; Path=/");
            if (user == null || user.Password != form["password"])
                return "{\"statusCode\":401,\"errorMessage\":\"メールアドレスまたはパスワードが違います\"}";
            sessions[session] = user;
            return "{\"statusCode\":1,\"employeeCode\":" + user.EmployeeCode + ",\"departCode\":" + Quote(user.DepartCode)
                + ",\"billCode\":\"B" + user.EmployeeCode + "\",\"errorMessage\":null,\"option\":\"\",\"groupCode\":" + Quote(user.GroupCode) + "}";
        }

        User me = SessionUser(ctx.Request);
        if (me == null)
        {
            ctx.Response.StatusCode = 401;
            return null;
        }
        switch (path)
        {
            case "/Users/get":
                var members = users.Where(u => u.GroupCode == me.GroupCode).Select(u =>
                    "{\"depart\":{\"id\":" + (u.DepartCode.Length > 0 ? u.DepartCode : "0") + "},\"fullDepartName\":" + Quote(u.DepartName)
                    + ",\"email\":" + Quote(u.Email) + ",\"fullName\":" + Quote(u.FullName) + ",\"id\":" + u.EmployeeCode + "}").ToList();
                return "{\"user\":[" + string.Join(",", members) + "],\"count\":" + members.Count + "}";
            case "/Users/getIsTrial":
                return "{\"isTrial\":" + Quote(me.Trial) + "}";
            case "/Users/getZansu":
                return "{\"zansu\":" + Quote(me.Remaining) + "}";
            case "/Bizcard/uploadbase":
            {
                NameValueCollection form = ReadForm(ctx.Request);
                if (form["id"] != me.Email || form["password"] != me.Password)
                    return "{\"statusCode\":401,\"errorMessage\":\"id or password wrong\"}";
                int count;
                if (!int.TryParse(form["card_count"], out count) || count <= 0 || string.IsNullOrEmpty(form["receiver"]))
                    return "{\"statusCode\":500,\"errorMessage\":\"card_count or receiver missing\"}";
                batches[++lastTranId] = new Batch { Owner = me, CardCount = count };
                return "{\"statusCode\":1,\"tranid\":" + lastTranId + "}";
            }
            case "/Bizcard/uploadcard":
            {
                var parts = MultipartParts(ctx.Request);
                int tranId;
                Batch batch;
                if (!parts.ContainsKey("card1") || !int.TryParse(Encoding.UTF8.GetString(parts["tranid"]), out tranId)
                    || !batches.TryGetValue(tranId, out batch) || batch.Owner != me)
                    return "{\"statusCode\":500,\"errorMessage\":\"unknown tranid or no card1\"}";
                string folder = Path.Combine(cardFolder, tranId.ToString());
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(Path.Combine(folder, ++lastCardId + ".jpg"), parts["card1"]);
                batch.Received++;
                return "{\"statusCode\":1,\"cardid\":" + lastCardId + "}";
            }
            case "/Bizcard/uploadend":
            {
                NameValueCollection form = ReadForm(ctx.Request);
                if (form["id"] != me.Email || form["password"] != me.Password)
                    return "{\"statusCode\":401,\"errorMessage\":\"id or password wrong\"}";
                int tranId, count;
                Batch batch;
                if (!int.TryParse(form["tranid"], out tranId) || !batches.TryGetValue(tranId, out batch) || batch.Owner != me)
                    return "{\"statusCode\":500,\"errorMessage\":\"unknown tranid\"}";
                if (!int.TryParse(form["card_count"], out count) || count != batch.Received)
                    return "{\"statusCode\":500,\"errorMessage\":\"card_count " + form["card_count"] + " but " + batch.Received + " cards received\"}";
                batches.Remove(tranId);
                return "{\"statusCode\":1,\"errorMessage\":null}";
            }
        }
        ctx.Response.StatusCode = 404;
        return null;
    }

    static string SessionId(HttpListenerRequest request)
    {
        string cookie = request.Headers["Cookie"] ?? "";
        foreach (var part in cookie.Split(';'))
        {
            var kv = part.Trim();
            if (kv.StartsWith("PLAY_SESSION="))
                return kv.Substring("PLAY_SESSION=".Length);
        }
        return null;
    }

    User SessionUser(HttpListenerRequest request)
    {
        User user;
        string id = SessionId(request);
        return id != null && sessions.TryGetValue(id, out user) ? user : null;
    }

    static NameValueCollection ReadForm(HttpListenerRequest request)
    {
        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            return HttpUtility.ParseQueryString(reader.ReadToEnd(), Encoding.UTF8);
    }

    /// <summary>The parts of a multipart/form-data body by field name.</summary>
    static Dictionary<string, byte[]> MultipartParts(HttpListenerRequest request)
    {
        string boundary = "--" + request.ContentType.Split(new[] { "boundary=" }, StringSplitOptions.None)[1].Trim();
        byte[] body;
        using (var ms = new MemoryStream())
        {
            request.InputStream.CopyTo(ms);
            body = ms.ToArray();
        }
        var latin = Encoding.GetEncoding("iso-8859-1");
        string text = latin.GetString(body);
        var parts = new Dictionary<string, byte[]>();
        foreach (string part in text.Split(new[] { boundary }, StringSplitOptions.None))
        {
            int headerEnd = part.IndexOf("\r\n\r\n");
            if (headerEnd < 0) continue;
            string headers = part.Substring(0, headerEnd);
            int nameAt = headers.IndexOf("name=\"");
            if (nameAt < 0) continue;
            string name = headers.Substring(nameAt + 6, headers.IndexOf('"', nameAt + 6) - nameAt - 6);
            string value = part.Substring(headerEnd + 4);
            if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
            parts[name] = latin.GetBytes(value);
        }
        return parts;
    }
}
