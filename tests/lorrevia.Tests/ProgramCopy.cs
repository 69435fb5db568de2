using System;
using System.Diagnostics;
using System.IO;

namespace lorrevia.Tests
{
    /// <summary>
    /// A copy of bin/ in a temporary folder, with INI files of the test's own, in which the
    /// programs are run as a user runs them: mono Program.exe switches...
    /// </summary>
    internal sealed class ProgramCopy : IDisposable
    {
        public ProgramCopy()
        {
            Folder = Path.Combine(Path.GetTempPath(), "lorrevia-bin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            foreach (string file in Directory.GetFiles(UCSCenterProcess.BinFolder))
            {
                if (!file.EndsWith(".ini"))
                {
                    File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
                }
            }
        }

        public string Folder { get; private set; }

        public string PathOf(string inFileName)
        {
            return Path.Combine(Folder, inFileName);
        }

        public void WriteINI(string inFileName, params string[] inLines)
        {
            File.WriteAllLines(PathOf(inFileName), inLines);
        }

        /// <summary>
        /// Runs the program with the arguments and standard input; returns its exit code, with
        /// what it wrote to standard output and standard error in Output.
        /// </summary>
        public int Run(string inProgram, string inStandardInput, params string[] inArguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + PathOf(inProgram) + "\" " + string.Join(" ", Array.ConvertAll(inArguments, x => "\"" + x + "\"")))
            {
                UseShellExecute = false,
                WorkingDirectory = Folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(inStandardInput ?? string.Empty);
                process.StandardInput.Close();
                string error = null;
                process.ErrorDataReceived += (sender, e) => { if (e.Data != null) { error += e.Data + Environment.NewLine; } };
                process.BeginErrorReadLine();
                Output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Output += error;
                return process.ExitCode;
            }
        }

        public string Output { get; private set; }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
