using System;

namespace bizcardCommon.exception
{
    public class ConnectException : Exception
    {
        /// <summary>
        /// As with RequestException, errMsg is also Exception.Message, and both values can be read
        /// back through errorCode and strErrMsg.
        /// </summary>
        public ConnectException(int errCode, string errMsg) : base(errMsg)
        {
            errorCode = errCode;
            strErrMsg = errMsg;
        }
        /// <summary>
        /// errorCode stays 0 with this constructor.
        /// </summary>
        public ConnectException(string errMsg) : base(errMsg)
        {
            strErrMsg = errMsg;
        }

        public int errorCode { get; private set; }
        public string strErrMsg { get; private set; }
    }
}
