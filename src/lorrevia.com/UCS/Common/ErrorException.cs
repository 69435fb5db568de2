/*
 * Turns a REST result into an exception: an OK status passes, a bad request becomes ErrorException
 * carrying the service's error code and description, and any other status throws the result's own
 * exception.
 */
using System;
using System.Net;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Rest;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// 処理の途中で発生した異常を通知
    /// </summary>
    public class ErrorException : EXEArgumentsErrorException
    {
        public static void CheckHTTPStatus(UCSResultInfo inUCSResultInfo)
        {
            if (inUCSResultInfo.HttpStatus != HttpStatusCode.OK )
            {
                if (inUCSResultInfo.HttpStatus == HttpStatusCode.BadRequest )
			    {
                    throw new ErrorException(inUCSResultInfo);
			    }
                else
                {
                    throw inUCSResultInfo.BRGRestException;
                }
            }
        }

        /// <summary>
        /// Both constructors put a fixed heading line before the details, so argument errors and
        /// API errors can be told apart in the message.
        /// </summary>
        public ErrorException(string inErrorDescription)
            : base("Argument Error Occurred" + Environment.NewLine + inErrorDescription)
        {
        }
        public ErrorException(UCSResultInfo inUCSResultInfo)
            : base("API Error Occurred" + Environment.NewLine + inUCSResultInfo.BadRequest_ErrorCD.ToString() + Environment.NewLine + inUCSResultInfo.BadRequest_Description )
        {
        }
    }
}
