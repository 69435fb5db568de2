using System;

namespace lorrevia.com.UCS.Rest
{
    /// <summary>
    /// A 400 answer of the center, with its error code and description.
    /// </summary>
    public class UCSBadRequestException : Exception
    {
        public UCSBadRequestException(UCSResultInfo inUCSResultInfo)
            : base("API BadRequest [" + inUCSResultInfo.BadRequest_ErrorCD.ToString() + "]" + inUCSResultInfo.BadRequest_Description)
        {
            UCSResultInfo = inUCSResultInfo;
        }

        public UCSResultInfo UCSResultInfo { get; private set; }
    }
}
