/*
 * Runs REST calls for the send commands through one shared UCSRestClient, built from the relay
 * settings on first use and rebuilt after any failure that is retried. Callers pass a CallAPI
 * delegate that makes the request with the client it is handed. CallAPI_RetryControl returns the
 * result for an OK or BadRequest status and stops at once on bad-request and unauthorized
 * exceptions. Any other failure is logged as a warning, followed by a wait and another try, until
 * API_MaximumRetry is exceeded. The client is disposed through the release registered in the
 * constructor.
 */
using System;
using System.Threading;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Rest;
using lorrevia.com.UCS.Relay.Common;

namespace lorrevia.com.UCS.Common
{
    public class SendCommandAPIControl : DisposeBase
    {
        /// <summary>
        /// Makes the actual request with the given client and returns its result. The same client
        /// is passed to later calls until a failure replaces it.
        /// </summary>
        public delegate UCSResultInfo CallAPI(UCSRestClient inUCSRestClient);

        #region Constructors

        public SendCommandAPIControl(ConsoleBase inExec1, INIRelayENV inINIRelayENV)
        {
            this.AddRelease(this.doRelease);

            this.Exec1 = inExec1;
            this.INIRelayENV = inINIRelayENV;
            // The settings are checked before any client is built from them.
            this.INIRelayENV.CheckSetting2Throw();
            // No client exists yet; the first CallAPI_RetryControl creates it.
            this.m_UCSRestClient = null;
        }

        #endregion

        #region Properties

        public ConsoleBase Exec1 { get; private set; }
        public INIRelayENV INIRelayENV { get; private set; }

        private UCSRestClient m_UCSRestClient;

        #endregion

        #region UCSRestClient

        private void doCreateUCSRestClient()
        {
            this.m_UCSRestClient = this.INIRelayENV.GetUCSRestClient();
            // Set on every new client, because a client rebuilt after a retry is a fresh object.
            this.m_UCSRestClient.BadRequest2Throw = true;
        }
        private void doDisposeUCSRestClient()
        {
            // Null-safe, so both the retry path and release can call it, in either order or more
            // than once.
            if (this.m_UCSRestClient != null)
            {
                this.m_UCSRestClient.Dispose();
                // Cleared so the next attempt builds a new client instead of reusing the disposed
                // one.
                this.m_UCSRestClient = null;
            }
        }

        #endregion

        #region Release

        private void doRelease()
        {
            this.doDisposeUCSRestClient();
        }

        #endregion

        #region CallAPI Exception

        public UCSResultInfo CallAPI_RetryControl(CallAPI inCallAPI)
        {
            UCSResultInfo wUCSResultInfo;
            // Attempt counter; it is 1 during the first try.
            long wRetry = 0;
            while (true)
            {
                wRetry++;
                try
                {
                    if (this.m_UCSRestClient == null)
                    {
                        this.doCreateUCSRestClient();
                    }
                    wUCSResultInfo = inCallAPI(this.m_UCSRestClient);
                    // OK and BadRequest results go back to the caller. Any other status throws the
                    // result's exception, which lands in the catches below and is retried unless
                    // it is one of the two types handled first.
                    if (wUCSResultInfo.HttpStatus != System.Net.HttpStatusCode.OK && wUCSResultInfo.HttpStatus != System.Net.HttpStatusCode.BadRequest)
                    {
                        throw wUCSResultInfo.BRGRestException;
                    }
                    break;
                }
                catch (UCSBadRequestException wExceptBadRequest)
                {
                    // Error
                    this.Exec1.WriteErrorMessage(5000, wExceptBadRequest.UCSResultInfo.BadRequest_ErrorCD.ToString(), wExceptBadRequest.UCSResultInfo.BadRequest_Description, wExceptBadRequest.Message);
                    // Bad requests are not retried. Error 5000 is logged with the returned code
                    // and description, and the caller gets SendCommandAPIControlBadRequest.
                    throw new SendCommandAPIControlBadRequest(
                               "API BadRequest" + Environment.NewLine +
                               "[" + wExceptBadRequest.UCSResultInfo.BadRequest_ErrorCD.ToString() + "]" + wExceptBadRequest.UCSResultInfo.BadRequest_Description);
                }
                catch (UCSUnauthorizedException wExceptUnauthorized)
                {
                    // Error
                    this.Exec1.WriteErrorMessage(5300, UserException.GetExceptionMessage(wExceptUnauthorized));
                    // Unauthorized is not retried either; it is logged as error 5300.
                    throw new SendCommandAPIControlException(
                               "API Unauthorized Exception");
                }
                catch (Exception wExcept)
                {
                    // Every retried failure drops the client so the next attempt starts with a new
                    // one.
                    this.doDisposeUCSRestClient();
                    // With API_MaximumRetry 5, failures on attempts 1 to 5 log warning 5100 and
                    // wait. A failure on attempt 6 makes 6 > 5 true, logs error 5200 and throws
                    // SendCommandAPIControlException.
                    if (wRetry > INISendCommand.INIInstance.API_MaximumRetry)
                    {
                        // Error
                        this.Exec1.WriteErrorMessage(5200, UserException.GetExceptionMessage(wExcept));
                        throw new SendCommandAPIControlException(
                                   "API Occurred Exception (RetryOver)" + Environment.NewLine + wExcept.Message);
                    }
                    // Warning
                    this.Exec1.WriteWarningMessage(5100, UserException.GetExceptionMessage(wExcept));
                    // wait, retry
                    Thread.Sleep(INISendCommand.INIInstance.API_RetryIntervalMilliseconds);
                }
            }
            // Reached only through the break after an OK or BadRequest result.
            return wUCSResultInfo;
        }


        #endregion
    }

    public class SendCommandAPIControlException : UserException
    {
        public SendCommandAPIControlException(string inMessage) : base(inMessage) { }
    }

    /// <summary>
    /// Derives from SendCommandAPIControlException, so a catch of the base type also takes bad
    /// requests unless a catch for this type comes first.
    /// </summary>
    public class SendCommandAPIControlBadRequest : SendCommandAPIControlException
    {
        public SendCommandAPIControlBadRequest(string inMessage) : base(inMessage) { }
    }

}
