/*
 * Starts SelriliaServer on loopback port 443 with a fresh storage folder for each test, stops it
 * in Dispose, and calls it through AuthClient, UploadClient and AccountClient. Token fetches an
 * access token with the accepted client key and secret, and the other calls need that token. The
 * tests check a refused secret, an upload that the account counts and that ReSend finds by its
 * send URL, and that calls with an unknown token are refused and then listed by
 * GetErrorInformation.
 */
using System;
using System.IO;
using System.Linq;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Account;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Auth;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Common;
using Drarodex.Selrilia.Server.If.Talbezo.v1_0.Upload;
using Xunit;

/// <summary>The v1.0 clients against the stand-in server on http://127.0.0.1:443/.</summary>
public class ServerIfTests : IDisposable
{
    const string Host = "http://127.0.0.1";
    readonly string folder = Path.Combine(Path.GetTempPath(), "selrilia_" + Guid.NewGuid().ToString("N"));
    readonly SelriliaServer server;

    public ServerIfTests()
    {
        server = SelriliaServer.Start("http://127.0.0.1:443/", folder);
    }

    public void Dispose()
    {
        server.Stop();
    }

    string Token()
    {
        // The clients are given the host without a port. The server address they get back carries
        // port 443.
        var result = new AuthClient(Host).GetAccessToken(new GetAccessTokenRequest { ClientKey = "demo-client", ClientSecret = "demo-secret" });
        Assert.Equal(ErrorStatus.NoError, result.Status);
        Assert.Equal("http://127.0.0.1:443", result.ServerAddress);
        return result.AccessToken;
    }

    [Fact]
    public void GetAccessTokenRefusesAWrongSecret()
    {
        var result = new AuthClient(Host).GetAccessToken(new GetAccessTokenRequest { ClientKey = "demo-client", ClientSecret = "wrong" });
        Assert.Equal(ErrorStatus.InvalidClient, result.Status);
        Assert.Null(result.AccessToken);
    }

    [Fact]
    public void UploadThenAccountCountsTheFileAndReSendKnowsItsUrl()
    {
        string token = Token();
        byte[] data = { 1, 2, 3, 4, 5 };
        var request = new UploadFileRequest { AccessToken = token, BinaryData = data };
        // The send URL travels as an option on the upload, and ReSend later matches the file by
        // it.
        request.OptionDataList.Add(new OptionData(OptionData.SendUrl, "mailto:card@example.test"));
        var upload = new UploadClient(Host).UploadFile(request);
        Assert.Equal(ErrorStatus.NoError, upload.Status);
        // The server stores the upload under the file ID's 32-digit "N" form.
        Assert.Equal(data, File.ReadAllBytes(Path.Combine(folder, upload.FileID.ToString("N"))));

        var account = new AccountClient(Host);
        var info = account.GetAccountInformation(new GetAccountInformationRequest { AccessToken = token });
        // The folder is new for each test, so this upload is the only file counted.
        Assert.Equal(1, info.AmountDataList.Single(a => a.Name == AmountData.FileCount).Value);

        Assert.Equal(ErrorStatus.NoError, account.ReSend(new ReSendRequest { AccessToken = token, SendUrl = "mailto:card@example.test" }).Status);
        // A send URL that no upload carried gives FileNotExists.
        Assert.Equal(ErrorStatus.FileNotExists, account.ReSend(new ReSendRequest { AccessToken = token, SendUrl = "mailto:other@example.test" }).Status);
    }

    [Fact]
    public void AnUnknownTokenIsRefusedAndRecordedAsAnError()
    {
        var account = new AccountClient(Host);
        var refused = new UploadClient(Host).UploadFile(new UploadFileRequest { AccessToken = "forged", BinaryData = new byte[] { 1 } });
        Assert.Equal(ErrorStatus.InvalidAccessToken, refused.Status);
        Assert.Equal(ErrorStatus.InvalidAccessToken, account.GetAccountInformation(new GetAccountInformationRequest { AccessToken = "forged" }).Status);

        var errors = account.GetErrorInformation(new GetErrorInformationRequest { AccessToken = Token() });
        Assert.Equal(ErrorStatus.NoError, errors.Status);
        // Both refused calls above are recorded, so GetErrorInformation lists two
        // InvalidAccessToken entries.
        Assert.Equal(2, errors.ErrorList.Count(e => e.Code == (int)ErrorStatus.InvalidAccessToken));
    }
}
