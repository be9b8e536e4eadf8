using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

/// <summary>
/// JSON reply of /authenticate, read by DataContractJsonSerializer. Property names must match the
/// JSON keys exactly.
/// </summary>
[DataContract]
public class ResInfoLogin
{
    /// <summary>
    /// ステータスコード
    /// </summary>
    [DataMember]
    public int statusCode { get; set; }

    /// <summary>
    /// 社員コード
    /// </summary>
    [DataMember]
    public int employeeCode { get; set; }

    /// <summary>
    /// 部署コード
    /// </summary>
    [DataMember]
    public string departCode { get; set; }

    /// <summary>
    /// 請求用キー
    /// </summary>
    [DataMember]
    public string billCode { get; set; }

    /// <summary>
    /// エラーメッセージ
    /// </summary>
    [DataMember]
    public string errorMessage { get; set; }

    /// <summary>
    /// オプション
    /// </summary>
    [DataMember]
    public string option { get; set; }

    /// <summary>
    /// Key for the organisation group. doLogin replaces an empty value with "0" and returns it as
    /// "groupid".
    /// </summary>
    [DataMember]
    public string groupCode { get; set; }
}
