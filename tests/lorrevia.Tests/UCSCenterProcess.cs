/*
 * Starts UCSCenter.exe under mono as a child process on a free loopback port, with its data file
 * written to a fresh temporary folder, and blocks until the process accepts TCP connections. Tests
 * point the programs under test at URL through the lines from RelayINI. They read the data file
 * back with ReadData to see what the center changed. Dispose must be called to kill the process
 * and delete the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace lorrevia.Tests
{
    /// <summary>
    /// Runs the UCS center stand-in (bin/UCSCenter.exe) on a free port of 127.0.0.1 with a data
    /// file of the test's own in a temporary folder; Dispose stops it and removes the folder.
    /// </summary>
    internal sealed class UCSCenterProcess : IDisposable
    {
        public const string c_User = "relay";
        public const string c_Password = "secret";

        public UCSCenterProcess(string inDataJson)
        {
            // A GUID name keeps the folders of tests that run in parallel apart.
            Folder = Path.Combine(Path.GetTempPath(), "ucscenter-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            DataFilePath = Path.Combine(Folder, "data.json");
            File.WriteAllText(DataFilePath, inDataJson);
            // Binding to port 0 lets the system pick a free port; the listener is stopped at once
            // so the center can bind that same port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            m_Process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(BinFolder, "UCSCenter.exe") + "\" " + Port + " \"" + DataFilePath + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            // Output is redirected and read asynchronously into empty handlers, so the child never
            // blocks on a full pipe.
            m_Process.OutputDataReceived += (sender, e) => { };
            m_Process.ErrorDataReceived += (sender, e) => { };
            m_Process.BeginOutputReadLine();
            m_Process.BeginErrorReadLine();
            // Polls the port every 200 ms until a connection succeeds. Once 100 attempts are used
            // or the process has exited, the filter no longer matches and the SocketException
            // propagates out of the constructor.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port)) { }
                    break;
                }
                catch (SocketException) when (i < 100 && !m_Process.HasExited)
                {
                    Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// The bin/ folder at the root of the repository, where the programs are built.
        /// </summary>
        public static string BinFolder
        {
            get
            {
                DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                // Walks up from the folder of the test binaries until it finds one that holds
                // lorrevia.sln.
                while (!File.Exists(Path.Combine(folder.FullName, "lorrevia.sln")))
                {
                    folder = folder.Parent;
                }
                return Path.Combine(folder.FullName, "bin");
            }
        }

        public string Folder { get; private set; }
        public string DataFilePath { get; private set; }
        public int Port { get; private set; }
        public string URL { get { return "http://127.0.0.1:" + Port; } }

        /// <summary>
        /// The lines of a relay INI that points at this stand-in.
        /// </summary>
        public string[] RelayINI(string inPrimaryOwnerCD)
        {
            return new[] { "RelayURL=" + URL, "RelayUser=" + c_User, "RelayPassword=" + c_Password, "PrimaryOwnerCD=" + inPrimaryOwnerCD };
        }

        public string ReadData()
        {
            return File.ReadAllText(DataFilePath);
        }

        public void Dispose()
        {
            // Only a running center is killed; waiting for it to exit lets the folder be deleted
            // afterwards.
            if (!m_Process.HasExited)
            {
                m_Process.Kill();
                m_Process.WaitForExit();
            }
            m_Process.Dispose();
            Directory.Delete(Folder, true);
        }

        private Process m_Process;
    }
}
