/*
 * Reads the message to send, its string type and its level from a send command's command line.
 * With no arguments the text comes from standard input, and with exactly one argument that
 * argument is the message. Otherwise named switches are parsed through EXEArguments: -m gives the
 * text, optionally base64 per -t, or else -f names a file, or "*in" for standard input, read in
 * the -e encoding. Each failure raises an ErrorException carrying a resource message looked up by
 * key. GetFileMessage is static so SendCommandArgumentsAPI can reuse the file reading.
 */
using System;
using System.IO;
using System.Text;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    public class SendCommandArguments
    {
        /// <summary>
        /// Resource message keys for the errors thrown here, each looked up through MyResource.
        /// </summary>
        private const string c_C800 = "C800";
        private const string c_C810 = "C810";
        private const string c_C820 = "C820";
        private const string c_C830 = "C830";
        private const string c_C840 = "C840";
        private const string c_C850 = "C850";
        private const string c_C890 = "C890";

        #region Properties

        public string[] Arguments { get; private set; }
        public ConsoleBase Exec1 { get; private set; }

        public string Message { get; private set; }

        private SendCommandArguments.StringTypeCode m_StringType;
        public SendCommandArguments.StringTypeCode StringType
        {
            get { return this.m_StringType; }
        }

        private SendCommandArguments.LevelTypeCode m_LevelType;
        public SendCommandArguments.LevelTypeCode LevelType
        {
            get { return this.m_LevelType; }
        }

        public string FilePath { get; private set; }
        #endregion

        #region Arguments

        /// <summary>
        /// Switch names given to EXEArguments. GetFileMessage reads -f and -e by these same names,
        /// so callers that reuse it must register them too.
        /// </summary>
        private const string c_FilePath = "-f";
        private const string c_EncodingType = "-e";
        private const string c_Message = "-m";
        private const string c_StringType = "-t";
        private const string c_LevelType = "-l";

        #endregion

        #region Constructors

        public SendCommandArguments(string[] inArguments, ConsoleBase inExec1)
        {
            this.Arguments = inArguments;
            this.Exec1 = inExec1;

            this.doLoad();

            // The test runs on a shrunk copy; Message itself keeps the text as loaded.
            if (CommandEnvironments.ShrinkMessage(this.Message).Length == 0)
            {
                throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C890));
            }
        }

        private void doLoad()
        {
            // Runs before the argument count is examined, so it applies to every form of call.
            CommandEnvironments.Check(this.Exec1.MyResource);

            if (this.Arguments.Length == 0)
            {
                this.Message = System.Console.In.ReadToEnd();
                this.m_LevelType = SendCommandArguments.LevelTypeCode.node;
                return;
            }

            // A single argument is taken whole as plain text, even if it looks like a switch: a
            // lone "-m" becomes the message "-m".
            if (this.Arguments.Length == 1)
            {
                this.Message = this.Arguments[0];
                this.m_StringType = SendCommandArguments.StringTypeCode.plain;
                this.m_LevelType = SendCommandArguments.LevelTypeCode.node;
                return;
            }

            // Defaults when a switch is absent are -e UTF8, -t plain, -l node, and empty -f and
            // -m. The defaults are enum names, which the TryParse calls below turn back into
            // values.
            EXEArguments wEXEArguments = new EXEArguments(
                    new string[] { c_FilePath, c_EncodingType, c_Message, c_StringType, c_LevelType },
                    new string[] { string.Empty, SendCommandArguments.EncodingTypeCode.UTF8.ToString(), string.Empty, SendCommandArguments.StringTypeCode.plain.ToString(), SendCommandArguments.LevelTypeCode.node.ToString() });

            // -m takes precedence, and -f is read only when -m is empty. With both empty, the call
            // fails with C810.
            if (string.IsNullOrEmpty(wEXEArguments[c_Message]) == true)
            {
                if (string.IsNullOrEmpty(wEXEArguments[c_FilePath]) == true)
                {
                    throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C810));
                }
                doSetFileMessage(wEXEArguments);
            }
            else
            {
                this.doSetArgumentMessage(wEXEArguments);
            }

            // The level is parsed on both the -m and the -f path; an unparsable value fails with
            // C830.
            if (EnumMethod.TryParse<SendCommandArguments.LevelTypeCode>(wEXEArguments[c_LevelType], true, out this.m_LevelType) == false)
            {
                throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C830));
            }

            // Only node level checks that the agent is running; owner skips the check.
            if (this.LevelType == SendCommandArguments.LevelTypeCode.node)
            {
                CommandEnvironments.CheckAgentRunning(this.Exec1.MyResource);
            }
        }

        private void doSetArgumentMessage(EXEArguments inEXEArguments)
        {
            // -t is examined only when the text came from -m; file text is used as read.
            if (EnumMethod.TryParse<SendCommandArguments.StringTypeCode>(inEXEArguments[c_StringType], true, out this.m_StringType) == false)
            {
                throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C800));
            }

            if (this.m_StringType == SendCommandArguments.StringTypeCode.base64)
            {
                // Any decoding failure, whatever its exception, is reported as C820.
                try
                {
                    this.Message = ConvertMethod.Base64_UTF82String(inEXEArguments[c_Message]);
                }
                catch
                {
                    throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C820));
                }
            }
            else
            {
                this.Message = inEXEArguments[c_Message];
            }
        }

        private void doSetFileMessage(EXEArguments inEXEArguments)
        {
            this.Message = SendCommandArguments.GetFileMessage(this.Exec1.MyResource, inEXEArguments);
        }

        /// <summary>
        /// Both callers use this only after finding -m empty, and it reads only the -f and -e
        /// values.
        /// </summary>
        public static string GetFileMessage(ResourceBase inResource, EXEArguments inEXEArguments)
        {
            // "*in" is matched ignoring case, so "*IN" also reads standard input; -e is not used
            // on this path.
            if (string.Compare(inEXEArguments[c_FilePath], "*in", true) == 0)
            {
                return System.Console.In.ReadToEnd();
            }

            string wFilePath = inEXEArguments[c_FilePath];
            // A missing file and an error raised while checking both end as C840, since the catch
            // also replaces the C840 thrown inside the try.
            try
            {
                if (System.IO.File.Exists(wFilePath) == false)
                {
                    throw new ErrorException(inResource.GetMessage(c_C840));
                }
            }
            catch
            {
                throw new ErrorException(inResource.GetMessage(c_C840));
            }

            SendCommandArguments.EncodingTypeCode wEncodingType;
            // Parsed only after the file check, so a missing file reports C840 even when -e is
            // invalid.
            if (EnumMethod.TryParse<SendCommandArguments.EncodingTypeCode>(inEXEArguments[c_EncodingType], true, out wEncodingType) == false)
            {
                throw new ErrorException(inResource.GetMessage(c_C850));
            }

            Encoding wEncoding;
            // UTF8 selects Encoding.UTF8. Default selects Encoding.Default, whose code page
            // depends on the platform and machine.
            if (wEncodingType == SendCommandArguments.EncodingTypeCode.UTF8)
            {
                wEncoding = System.Text.Encoding.UTF8;
            }
            else
            {
                wEncoding = System.Text.Encoding.Default;
            }

            // FileShare.ReadWrite | FileShare.Delete lets the read go ahead while another process
            // has the file open for writing or deletion.
            return lorrevia.com.Bridge.Common.TextReader.ReadToEnd(inEXEArguments[c_FilePath], FileShare.ReadWrite | FileShare.Delete, wEncoding);
        }

        #endregion

        #region Definitions

        public enum EncodingTypeCode
        {
            UTF8 = 100,
            Default = 900,
        }

        /// <summary>
        /// Parsed from -l. Node also requires the agent check in doLoad; owner does not.
        /// </summary>
        public enum LevelTypeCode
        {
            owner = 100,
            node = 200,
        }

        public enum StringTypeCode
        {
            plain = 100,
            base64 = 200,
        }
        #endregion
    }
}
