using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Jalrivio.Tests
{
    /// <summary>
    /// Paths of the built install tree and a scratch folder per test.
    /// </summary>
    static class TestSupport
    {
        public static readonly string TestsDir = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string BinDir = Path.GetFullPath(Path.Combine(TestsDir, "../bin"));
        public static readonly string ConfigFile = Path.GetFullPath(Path.Combine(TestsDir, "../../conf/Jalrivio.config.xml"));

        public static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "jalrivio-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir + "/";
        }

        /// <summary>
        /// Runs a program of the install tree with mono; its standard input is closed at once.
        /// </summary>
        public static string Run(string workDir, string exe, string args, out int exitCode)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(BinDir, exe) + "\" " + args);
            psi.WorkingDirectory = workDir;
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi))
            {
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000), exe + " did not end");
                exitCode = p.ExitCode;
                return output;
            }
        }

        /// <summary>
        /// An mp3 file that is only an ID3v1.1 tag.
        /// </summary>
        public static void WriteMp3(string path, string title, string artist, string album, string year, byte track)
        {
            byte[] tag = new byte[128];
            System.Text.Encoding.ASCII.GetBytes("TAG").CopyTo(tag, 0);
            System.Text.Encoding.ASCII.GetBytes(title).CopyTo(tag, 3);
            System.Text.Encoding.ASCII.GetBytes(artist).CopyTo(tag, 33);
            System.Text.Encoding.ASCII.GetBytes(album).CopyTo(tag, 63);
            System.Text.Encoding.ASCII.GetBytes(year).CopyTo(tag, 93);
            System.Text.Encoding.ASCII.GetBytes("nice").CopyTo(tag, 97);
            tag[126] = track;
            tag[127] = 17;
            File.WriteAllBytes(path, tag);
        }
    }
}
