using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Relay.Common;

namespace UCSLogViewer1
{
    /// <summary>
    /// The viewer's command line: "-ini file" names the relay INI file (UCSRelay.ini unless given;
    /// a name without a folder is taken from the program's folder).
    /// </summary>
    public class MyArguments
    {
        private const string c_INI = "-ini";

        private INIRelayENV m_INIRelayENV;

        public MyArguments()
        {
            EXEArguments arguments = new EXEArguments(new String[] { c_INI }, new String[] { INIRelayENV.DefaultFileName });
            this.m_INIRelayENV = new INIRelayENV(arguments[c_INI]);
        }

        /// <summary>
        /// The relay settings read from the INI file the arguments name.
        /// </summary>
        public INIRelayENV INIRelayENV { get { return m_INIRelayENV; } }
    }
}
