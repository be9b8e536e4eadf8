// Stand-in for the v1.0 server (auth, account and upload services) that the 004 clients call.
// It is not that server: a small HttpListener program on http://127.0.0.1:443/ that answers the
// JSON POSTs with the project's own request/result classes, from the clients in clients.txt.
// Start: mono SelriliaServer.exe [prefix] [upload folder]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Account;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Auth;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Upload;

public class SelriliaServer
{
    readonly HttpListener listener = new HttpListener();
    readonly string uploadFolder;
    readonly Dictionary<string, string[]> clients = new Dictionary<string, string[]>();
    readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
    readonly Dictionary<string, List<Guid>> uploads = new Dictionary<string, List<Guid>>();
    readonly Dictionary<string, string> sendUrls = new Dictionary<string, string>();
    readonly List<ErrorData> errors = new List<ErrorData>();

    public static void Main(string[] args)
    {
        var server = Start(args.Length > 0 ? args[0] : "http://127.0.0.1:443/",
                           args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "selrilia_uploads"));
        Console.WriteLine("v1.0 server stand-in listening; press Enter to stop");
        Console.ReadLine();
        server.Stop();
    }

    public static SelriliaServer Start(string prefix, string uploadFolder)
    {
        var server = new SelriliaServer(prefix, uploadFolder);
        server.listener.Start();
        new System.Threading.Thread(server.Serve) { IsBackground = true }.Start();
        return server;
    }

    SelriliaServer(string prefix, string uploadFolder)
    {
        this.uploadFolder = uploadFolder;
        Directory.CreateDirectory(uploadFolder);
        string data = Path.Combine(Path.GetDirectoryName(typeof(SelriliaServer).Assembly.Location), "clients.txt");
        foreach (var line in File.ReadAllLines(data).Where(l => l.Length > 0 && !l.StartsWith("#")))
        {
            var f = line.Split(',');
            clients[f[0]] = f;
        }
        listener.Prefixes.Add(prefix);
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
            try { Handle(ctx); }
            catch (Exception e) { ctx.Response.StatusCode = 500; Console.Error.WriteLine(e); }
            finally { ctx.Response.Close(); }
        }
    }

    static T Read<T>(HttpListenerRequest request)
    {
        return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(request.InputStream);
    }

    static void Write<T>(HttpListenerResponse response, T result)
    {
        response.ContentType = "application/json";
        new DataContractJsonSerializer(typeof(T)).WriteObject(response.OutputStream, result);
    }

    void Handle(HttpListenerContext ctx)
    {
        lock (this)
        {
            switch (ctx.Request.Url.AbsolutePath)
            {
                case "/auth/1.0/GetAccessToken": Write(ctx.Response, GetAccessToken(Read<GetAccessTokenRequest>(ctx.Request))); break;
                case "/account/1.0/GetAccountInformation": Write(ctx.Response, GetAccountInformation(Read<GetAccountInformationRequest>(ctx.Request))); break;
                case "/account/1.0/GetErrorInformation": Write(ctx.Response, GetErrorInformation(Read<GetErrorInformationRequest>(ctx.Request))); break;
                case "/account/1.0/ReSend": Write(ctx.Response, ReSend(Read<ReSendRequest>(ctx.Request))); break;
                case "/upload/1.0/UploadFile": Write(ctx.Response, UploadFile(Read<UploadFileRequest>(ctx.Request))); break;
                default: ctx.Response.StatusCode = 404; break;
            }
        }
    }

    /// <summary>Records a refused call and gives its status to the result.</summary>
    T Refuse<T>(T result, ErrorStatus status, string user, string text) where T : BaseResult
    {
        errors.Add(new ErrorData(DateTime.Now, (int)status, text, user));
        result.Status = status;
        return result;
    }

    GetAccessTokenResult GetAccessToken(GetAccessTokenRequest request)
    {
        string[] client;
        if (!clients.TryGetValue(request.ClientKey, out client) || client[1] != request.ClientSecret)
            return Refuse(new GetAccessTokenResult(), ErrorStatus.InvalidClient, request.ClientKey, "client key or secret refused");
        string token = Guid.NewGuid().ToString("N");
        tokens[token] = client[2];
        return new GetAccessTokenResult { AccessToken = token, ServerAddress = listener.Prefixes.First().TrimEnd('/') };
    }

    /// <summary>The user of a known token, else null.</summary>
    string UserOf(BaseRequest request)
    {
        string user;
        return request.AccessToken != null && tokens.TryGetValue(request.AccessToken, out user) ? user : null;
    }

    GetAccountInformationResult GetAccountInformation(GetAccountInformationRequest request)
    {
        string user = UserOf(request);
        if (user == null) return Refuse(new GetAccountInformationResult(), ErrorStatus.InvalidAccessToken, null, "unknown access token");
        var result = new GetAccountInformationResult();
        result.AmountDataList.Add(new AmountData(AmountData.FileCount, uploads.ContainsKey(user) ? uploads[user].Count : 0));
        return result;
    }

    GetErrorInformationResult GetErrorInformation(GetErrorInformationRequest request)
    {
        string user = UserOf(request);
        if (user == null) return Refuse(new GetErrorInformationResult(), ErrorStatus.InvalidAccessToken, null, "unknown access token");
        return new GetErrorInformationResult { ErrorList = new List<ErrorData>(errors) };
    }

    ReSendResult ReSend(ReSendRequest request)
    {
        string user = UserOf(request);
        if (user == null) return Refuse(new ReSendResult(), ErrorStatus.InvalidAccessToken, null, "unknown access token");
        if (request.SendUrl == null || !sendUrls.ContainsKey(request.SendUrl))
            return Refuse(new ReSendResult(), ErrorStatus.FileNotExists, user, "unknown sendUrl " + request.SendUrl);
        return new ReSendResult();
    }

    UploadFileResult UploadFile(UploadFileRequest request)
    {
        string user = UserOf(request);
        if (user == null) return Refuse(new UploadFileResult(), ErrorStatus.InvalidAccessToken, null, "unknown access token");
        if (request.BinaryData == null || request.BinaryData.Length == 0)
            return Refuse(new UploadFileResult(), ErrorStatus.UploadError, user, "no file data");
        Guid id = request.FileID == Guid.Empty ? Guid.NewGuid() : request.FileID;
        File.WriteAllBytes(Path.Combine(uploadFolder, id.ToString("N")), request.BinaryData);
        if (!uploads.ContainsKey(user)) uploads[user] = new List<Guid>();
        uploads[user].Add(id);
        foreach (var option in request.OptionDataList.Where(o => o.Name == OptionData.SendUrl))
            sendUrls[option.Value] = id.ToString("N");
        return new UploadFileResult { FileID = id };
    }
}
