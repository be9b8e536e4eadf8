/*
 * Serializable holder of proxy settings whose copy constructor copies every property from another
 * instance, leaving defaults when that instance is null.
 */
using System;

namespace Drarodex.Selrilia.External.If.Talbezo
{
    [Serializable]
    public class ProxyInfo
    {
        string host, username, password;

        public ProxyInfo() { }

        /// <summary>
        /// Because the copy goes through the properties, null strings in the source arrive here as
        /// empty strings.
        /// </summary>
        public ProxyInfo(ProxyInfo other)
        {
            if (other != null)
            {
                UseProxy = other.UseProxy;
                Host = other.Host;
                Port = other.Port;
                UserName = other.UserName;
                Password = other.Password;
                AuthType = other.AuthType;
            }
        }

        public bool UseProxy { get; set; }

        /// <summary>
        /// The backing fields may hold null, but the getters return an empty string instead.
        /// </summary>
        public string Host { get { return host ?? string.Empty; } set { host = value; } }

        public int Port { get; set; }

        public string UserName { get { return username ?? string.Empty; } set { username = value; } }

        public string Password { get { return password ?? string.Empty; } set { password = value; } }

        public ProxyAuthType AuthType { get; set; }
    }
}
