/*
 * Each call builds one HttpWebRequest from the base URL and the path. It sets method, timeout,
 * basic authentication and the Accept header, and writes a UTF-8 JSON body when one is given. The
 * response is read fully into a UCSResultInfo. A status that is not a success comes back through
 * WebException.Response and is read the same way. Only after that is the status checked for the
 * cases that throw. Dispose only sets a flag, and any later request throws
 * ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Rest
{
    /// <summary>
    /// HTTP client of the center's REST API. Every request carries the relay credentials (basic
    /// authentication); bodies are JSON. A 401 answer throws UCSUnauthorizedException, a 400 answer
    /// throws UCSBadRequestException when BadRequest2Throw is set; other answers are returned.
    /// </summary>
    public class UCSRestClient : IDisposable
    {
        public UCSRestClient(string inBaseURL, string inUser, string inPassword, int inTimeoutMilliseconds)
        {
            // Trimming means a base ending in "/" and a path starting with "/" join with one
            // slash.
            m_BaseURL = inBaseURL.TrimEnd('/');
            // The header value is computed once here: "Basic " plus the Base64 of "user:password"
            // in UTF-8.
            m_Authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(inUser + ":" + inPassword));
            m_TimeoutMilliseconds = inTimeoutMilliseconds;
        }

        public bool BadRequest2Throw { get; set; }

        public UCSResultInfo Get(string inPath)
        {
            return Get(inPath, new Dictionary<string, string>());
        }

        /// <summary>
        /// GET with the dictionary as the query string.
        /// </summary>
        public UCSResultInfo Get(string inPath, Dictionary<string, string> inQuery)
        {
            // Keys and values are escaped with EscapeDataString. For example, CreateTime 1500,
            // CreateSequence 0 and Count 1 give "CreateTime=1500&CreateSequence=0&Count=1". A null
            // value makes EscapeDataString throw.
            string query = string.Join("&", inQuery.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)));
            // With an empty dictionary the path is sent unchanged, without a trailing "?".
            return doSend("GET", inQuery.Count == 0 ? inPath : inPath + "?" + query, null);
        }

        public UCSResultInfo Post(string inPath, JsonBase inJson)
        {
            return doSend("POST", inPath, inJson);
        }

        public UCSResultInfo Put(string inPath, JsonBase inJson)
        {
            return doSend("PUT", inPath, inJson);
        }

        private UCSResultInfo doSend(string inMethod, string inPath, JsonBase inJson)
        {
            if (m_Disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_BaseURL + inPath);
            request.Method = inMethod;
            request.Timeout = m_TimeoutMilliseconds;
            request.Headers[HttpRequestHeader.Authorization] = m_Authorization;
            request.Accept = "application/json";
            if (inJson != null)
            {
                // ContentLength must be set before the request stream is opened, so the body is
                // encoded first to know its byte count.
                byte[] body = Encoding.UTF8.GetBytes(inJson.ToJson());
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            HttpWebResponse response;
            try
            {
                // GetResponse throws WebException for any status that is not a success, which the
                // catch below turns back into a response.
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                // A non-success status is an answer too; only a failed connection throws.
                response = (HttpWebResponse)ex.Response;
            }
            UCSResultInfo result;
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                result = new UCSResultInfo(inMethod, inPath, response.StatusCode, reader.ReadToEnd());
            }
            // 401 always throws. 400 throws only when BadRequest2Throw is set; otherwise it is
            // returned so the caller can read its error code and description.
            if (result.HttpStatus == HttpStatusCode.Unauthorized || (BadRequest2Throw && result.HttpStatus == HttpStatusCode.BadRequest))
            {
                throw result.BRGRestException;
            }
            return result;
        }

        public void Dispose()
        {
            // No connection is held between requests, so setting the flag is all that disposing
            // needs.
            m_Disposed = true;
        }

        private string m_BaseURL;
        private string m_Authorization;
        private int m_TimeoutMilliseconds;
        private bool m_Disposed;
    }
}
