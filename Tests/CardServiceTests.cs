/*
 * Runs webAPIProcess calls against a CardService on a free loopback port with its own folder;
 * xUnit creates a new instance for each test, so every test gets a fresh service, which Dispose
 * stops. Login signs in with the accepted account, checks the session fields and returns the
 * cookie that the other calls need. The tests cover refused logins, organisation rows, trial
 * values, calls without a session and a two-card upload batch.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using bizcardCommon;
using Xunit;

/// <summary>webAPIProcess against the card service stand-in on a free loopback port.</summary>
public class CardServiceTests : IDisposable
{
    readonly CardService service;
    readonly string url;
    readonly webAPIProcess api = new webAPIProcess();

    public CardServiceTests()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // A new GUID for each instance keeps stored cards from different tests and runs apart.
        service = CardService.Start(port, Path.Combine(Path.GetTempPath(), "cards_" + Guid.NewGuid().ToString("N")));
        url = "http://127.0.0.1:" + port;
    }

    public void Dispose()
    {
        service.Stop();
    }

    string Login()
    {
        Hashtable login = api.doLogin("taro@example.test", "taro+pass&名刺", url, "1.0", "");
        Assert.Equal(Const.NoError, login["statusCode"]);
        Assert.Equal(101, login["employeeCode"]);
        Assert.Equal(11, login["departCode"]);
        Assert.Equal("7", login["groupid"]);
        Assert.Equal("B101", login["billCode"]);
        Assert.False(string.IsNullOrEmpty((string)login["cookie"]));
        return (string)login["cookie"];
    }

    [Fact]
    public void WrongPasswordIsAnAuthErrorAndABadAddressAConnectException()
    {
        // A wrong password comes back as an AuthError status. An address that cannot be used is
        // different: it throws ConnectException with a fixed message.
        Hashtable login = api.doLogin("taro@example.test", "wrong", url, "1.0", "");
        Assert.Equal(Const.AuthError, login["statusCode"]);
        var e = Assert.Throws<bizcardCommon.exception.ConnectException>(() => api.doLogin("taro@example.test", "wrong", "not an address", "1.0", ""));
        Assert.Equal("接続に失敗しました", e.Message);
    }

    [Fact]
    public void OrganisationRowsMarkAUserWithoutDepartment()
    {
        Hashtable org = api.getOrganization("taro@example.test", "1.0", url, Login());
        DataTable rows = (DataTable)org["depart"];
        Assert.Equal(3, rows.Rows.Count);
        Assert.Equal(11, rows.Rows[0]["departCode"]);
        Assert.Equal("営業部", rows.Rows[0]["departName"]);
        Assert.Equal("hanako@example.test", rows.Rows[1]["email"]);
        // The third employee has no department, marked by departCode int.MaxValue and the
        // department name checked below.
        Assert.Equal(int.MaxValue, rows.Rows[2]["departCode"]);
        Assert.Equal("なし", rows.Rows[2]["departName"]);
        Assert.Equal(103, rows.Rows[2]["employeeCode"]);
    }

    [Fact]
    public void TrialFlagAndRemainingCount()
    {
        string cookie = Login();
        Assert.Equal("true", api.getTrial(url, cookie)["trial"]);
        Assert.Equal("25", api.getTrialCount(url, cookie)["trial"]);
    }

    [Fact]
    public void CallsWithoutASessionAreRefused()
    {
        // An unknown cookie and a null cookie both get null back instead of a Hashtable.
        Assert.Null(api.getTrial(url, "not-a-session"));
        Assert.Null(api.getOrganization("taro@example.test", "1.0", url, null));
    }

    /// <summary>
    /// Writes 300 bytes that count up from fill and wrap past 255. With fill 50 the bytes run
    /// 50..255, wrap to 0 at index 206, and end at 93. It returns only the file name, because
    /// doUpload takes the folder separately.
    /// </summary>
    static string WriteCard(string folder, string name, byte fill)
    {
        Directory.CreateDirectory(folder);
        byte[] data = new byte[300];
        for (int i = 0; i < data.Length; i++) data[i] = (byte)(fill + i);
        File.WriteAllBytes(Path.Combine(folder, name), data);
        return name;
    }

    [Fact]
    public void TwoCardBatchArrivesAndAWrongCountEndsInError()
    {
        string cookie = Login();
        string folder = Path.Combine(Path.GetTempPath(), "cardsrc_" + Guid.NewGuid().ToString("N"));
        // The batch announces two cards for receivers 101 and 102.
        Hashtable start = api.doUploadStart("taro@example.test", "taro+pass&名刺", url, cookie, "20261214", new ArrayList { 101, 102 }, "TravelScan 860", "1.0", 2, 0, "memo");
        Assert.Equal(Const.NoError, start["statusCode"]);
        int tranId = (int)start["tranid"];
        string sendDate = (string)start["send_date"];

        var ids = new int[2];
        for (int i = 0; i < 2; i++)
        {
            string card = WriteCard(folder, "card" + i + ".jpg", (byte)(i * 50));
            Hashtable up = api.doUpload("taro@example.test", "taro+pass&名刺", url, cookie, sendDate, tranId, "1.0", folder, card, null, null);
            Assert.Equal(Const.NoError, up["statusCode"]);
            ids[i] = (int)up["cardid"];
            // The service stores each card as CardFolder/tranid/cardid.jpg, byte for byte the same
            // as the source file.
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, card)), File.ReadAllBytes(Path.Combine(service.CardFolder, tranId.ToString(), ids[i] + ".jpg")));
        }
        Assert.NotEqual(ids[0], ids[1]);

        // Ending with a count of 3 after two uploads fails. The following end with 2 still
        // succeeds, so the failed end left the batch open.
        Hashtable wrong = api.doUploadEnd("taro@example.test", "taro+pass&名刺", cookie, sendDate, url, tranId, 3, "1.0");
        Assert.Equal(Const.ServerError, wrong["statusCode"]);
        Hashtable end = api.doUploadEnd("taro@example.test", "taro+pass&名刺", cookie, sendDate, url, tranId, 2, "1.0");
        Assert.Equal(Const.NoError, end["statusCode"]);
    }
}
