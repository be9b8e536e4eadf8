/*
 * Request type carrying a user ID, a password and a send timestamp.
 */
using System;

namespace Drarodex.Selrilia.External.If.Talbezo
{
    public class LoginRequest : BaseRequest
    {
          public string UserID { get; set; }

        public string Password { get; set; }

        public DateTime SendDate { get; set; }
    }
}
