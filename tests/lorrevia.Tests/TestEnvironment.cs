using System;
using System.IO;
using System.Reflection;
using Xunit;

// Tests share the INI files of the test folder and the library's cached settings.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lorrevia.Tests
{
    /// <summary>
    /// Helpers for the settings the library reads from the program folder (here: the test folder).
    /// </summary>
    internal static class TestEnvironment
    {
        public static string Folder { get { return AppDomain.CurrentDomain.BaseDirectory; } }

        public static void WriteINI(string inFileName, params string[] inLines)
        {
            File.WriteAllLines(Path.Combine(Folder, inFileName), inLines);
        }

        public static void DeleteINI(string inFileName)
        {
            File.Delete(Path.Combine(Folder, inFileName));
        }

        /// <summary>
        /// Clears a lazily filled static field so the next use reads its INI file again.
        /// </summary>
        public static void ResetStatic(Type inType, string inFieldName)
        {
            inType.GetField(inFieldName, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
