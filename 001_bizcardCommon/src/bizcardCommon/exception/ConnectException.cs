using System;

namespace bizcardCommon.exception
{
    public class ConnectException : Exception
    {
        /// <summary>
        /// As with RequestException, neither value reaches Exception.Message, which keeps its
        /// default text.
        /// </summary>
        public ConnectException(int errCode, string errMsg)
        {
            errorCode = errCode;
            strErrMsg = errMsg;
        }
        /// <summary>
        /// errorCode stays 0 with this constructor.
        /// </summary>
        public ConnectException(string errMsg)
        {
            strErrMsg = errMsg;
        }

        private int errorCode { get; set; }
        private string strErrMsg { get; set; }
    }
}
