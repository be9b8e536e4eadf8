/*
 * Checks classParameter on a settings XML written to a temp file. It covers loading the file into
 * a table named by the key, building a command table for one data source, and reporting a missing
 * file through ErrorEvent with a null result.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using com.soltatro.twain_dll;
using Xunit;

public class ParameterTests
{
    /// <summary>
    /// Four parameter rows. Two source names differ only in case, and one ScannerA row has no
    /// comment element.
    /// </summary>
    static string WriteSettings()
    {
        string path = Path.Combine(Path.GetTempPath(), "twain_params_" + System.Guid.NewGuid().ToString("N") + ".xml");
        File.WriteAllText(path,
            "<root>" +
            "<parameter><datasourcename>ScannerA</datasourcename><command>ICAP_PIXELTYPE</command><valuetype>int</valuetype><value>2</value><comment>colour</comment></parameter>" +
            "<parameter><datasourcename>scannera</datasourcename><command>ICAP_XRESOLUTION</command><valuetype>float</valuetype><value>150</value><comment>other case</comment></parameter>" +
            "<parameter><datasourcename>ScannerA</datasourcename><command>ICAP_XRESOLUTION</command><valuetype>float</valuetype><value>300</value></parameter>" +
            "<parameter><datasourcename>ScannerB</datasourcename><command>CAP_DUPLEX</command><valuetype>bool</valuetype><value>true</value><comment>b</comment></parameter>" +
            "</root>");
        return path;
    }

    [Fact]
    public void CommandTableKeepsFileOrderAndMatchesSourceExactly()
    {
        var p = new classParameter(WriteSettings());
        DataTable table = p.LoadDataTableFromKeyString("Settings");
        Assert.Equal("Settings", table.TableName);
        Assert.Equal(4, table.Rows.Count);

        // The command table keeps only ScannerA rows in file order. The "scannera" row is left
        // out, and a missing comment comes back as an empty string.
        DataTable cmd = p.CreateCommandTable("ScannerA");
        Assert.Equal(2, cmd.Rows.Count);
        Assert.Equal("ICAP_PIXELTYPE", cmd.Rows[0]["command"]);
        Assert.Equal("2", cmd.Rows[0]["value"]);
        Assert.Equal("ICAP_XRESOLUTION", cmd.Rows[1]["command"]);
        Assert.Equal("300", cmd.Rows[1]["value"]);
        Assert.Equal("", cmd.Rows[1]["comment"]);

        // No row has a comment or valuetype element, so the inferred table has no such column.
        File.WriteAllText(p.ParameterFilePath, "<root><parameter><datasourcename>ScannerA</datasourcename><command>CAP_FEEDERENABLED</command><value>true</value></parameter></root>");
        // The file at ParameterFilePath has been rewritten, so loading again replaces the table,
        // and columns absent from it read as empty strings.
        p.LoadDataTableFromKeyString("Settings");
        cmd = p.CreateCommandTable("ScannerA");
        Assert.Equal("CAP_FEEDERENABLED", cmd.Rows[0]["command"]);
        Assert.Equal("true", cmd.Rows[0]["value"]);
        Assert.Equal("", cmd.Rows[0]["valuetype"]);
        Assert.Equal("", cmd.Rows[0]["comment"]);
    }

    [Fact]
    public void MissingFileReportsThroughErrorEventAndGivesNull()
    {
        var p = new classParameter(Path.Combine(Path.GetTempPath(), "no_such_settings.xml"));
        var messages = new List<string>();
        p.ErrorEvent += messages.Add;
        // A missing file gives null and raises ErrorEvent exactly once.
        Assert.Null(p.LoadDataTableFromKeyString("Settings"));
        Assert.Single(messages);
    }
}
