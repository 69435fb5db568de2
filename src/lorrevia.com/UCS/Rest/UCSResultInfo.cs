using System;
using System.Net;
using lorrevia.com.UCS.Json;
using Newtonsoft.Json.Linq;

namespace lorrevia.com.UCS.Rest
{
    /// <summary>
    /// The answer of one REST call. A 400 answer's body holds {"ErrorCD": n, "Description": "..."}.
    /// </summary>
    public class UCSResultInfo
    {
        public UCSResultInfo(string inMethod, string inPath, HttpStatusCode inHttpStatus, string inContent)
        {
            Method = inMethod;
            Path = inPath;
            HttpStatus = inHttpStatus;
            Content = inContent;
            if (inHttpStatus == HttpStatusCode.BadRequest)
            {
                try
                {
                    JObject body = JObject.Parse(inContent);
                    BadRequest_ErrorCD = (ErrorCodeCode)(int)body["ErrorCD"];
                    BadRequest_Description = (string)body["Description"];
                }
                catch (Exception)
                {
                    // A body of another form gives InvalidRequest, with the whole body as its description.
                    BadRequest_ErrorCD = ErrorCodeCode.InvalidRequest;
                    BadRequest_Description = inContent;
                }
            }
        }

        public string Method { get; private set; }
        public string Path { get; private set; }
        public HttpStatusCode HttpStatus { get; private set; }
        public string Content { get; private set; }
        public ErrorCodeCode BadRequest_ErrorCD { get; private set; }
        public string BadRequest_Description { get; private set; }

        /// <summary>
        /// The exception that describes a non-OK answer: UCSBadRequestException for 400,
        /// UCSUnauthorizedException for 401, WebException for any other status.
        /// </summary>
        public Exception BRGRestException
        {
            get
            {
                if (HttpStatus == HttpStatusCode.BadRequest)
                {
                    return new UCSBadRequestException(this);
                }
                string message = "REST Error " + ((int)HttpStatus).ToString() + " " + HttpStatus.ToString() + ": " + Method + " " + Path;
                if (HttpStatus == HttpStatusCode.Unauthorized)
                {
                    return new UCSUnauthorizedException(message);
                }
                return new WebException(message + Environment.NewLine + Content, WebExceptionStatus.ProtocolError);
            }
        }
    }
}
