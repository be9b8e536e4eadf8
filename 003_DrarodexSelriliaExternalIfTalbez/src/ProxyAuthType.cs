namespace Drarodex.Selrilia.External.If.Talbezo
{
    /// <summary>
    /// How the proxy in ProxyInfo authenticates.
    /// </summary>
    public enum ProxyAuthType
    {
        None = 0,
        Basic = 1,
        Ntlm = 2
    }
}
