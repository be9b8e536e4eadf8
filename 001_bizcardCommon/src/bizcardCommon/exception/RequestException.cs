using System;

namespace bizcardCommon.exception
{
    public class RequestException : Exception
    {
        /// <summary>
        /// errMsg is also the base Exception.Message; the code and the message can be read back
        /// through errorCode and strErrMsg.
        /// </summary>
        public RequestException(int errCode, string errMsg) : base(errMsg)
        {
            errorCode = errCode;
            strErrMsg = errMsg;
        }
        /// <summary>
        /// errorCode stays 0 with this constructor.
        /// </summary>
        public RequestException(string errMsg) : base(errMsg)
        {
            strErrMsg = errMsg;
        }
        
        public int errorCode { get; private set; }
        public string strErrMsg { get; private set; }
    }
}
