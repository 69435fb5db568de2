using System;

namespace lorrevia.com.UCS.Rest
{
    /// <summary>
    /// A 401 answer: the relay credentials were refused.
    /// </summary>
    public class UCSUnauthorizedException : Exception
    {
        public UCSUnauthorizedException(string inMessage) : base(inMessage) { }
    }
}
