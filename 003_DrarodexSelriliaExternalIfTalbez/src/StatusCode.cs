namespace Drarodex.Selrilia.External.If.Talbezo
{
    /// <summary>
    /// Status of a result; the names and values of the status code constants in bizcardCommon.Const.
    /// </summary>
    public enum StatusCode
    {
        NotDefine = 0,
        NoError = 1,
        NoErrorVcard = 200,
        AuthError = 401,
        InvalidAccountError = 420,
        NoLicenseError = 421,
        ServerError = 500
    }
}
