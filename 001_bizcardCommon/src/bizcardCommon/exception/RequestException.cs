using System;

namespace bizcardCommon.exception
{
    public class RequestException : Exception
    {
        /// <summary>
        /// The code and the message are kept in private properties only. Base Exception.Message is
        /// not set, so it shows the default text, not errMsg.
        /// </summary>
        public RequestException(int errCode, string errMsg)
        {
            errorCode = errCode;
            strErrMsg = errMsg;
        }
        /// <summary>
        /// errorCode stays 0 with this constructor.
        /// </summary>
        public RequestException(string errMsg)
        {
            strErrMsg = errMsg;
        }
        
        private int errorCode { get; set; }
        private string strErrMsg { get; set; }
    }
}
