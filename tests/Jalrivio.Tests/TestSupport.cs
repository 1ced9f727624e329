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
        /// <summary>The port of the product server stand-in the tests start: the one their .config names.</summary>
        public static readonly int ProductServerPort = new Uri(System.Configuration.ConfigurationManager.AppSettings["ProductServerURL"]).Port;

        public static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "jalrivio-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir + "/";
        }

        /// <summary>
        /// Runs a program of the install tree with mono; its standard input is closed (as Enter
        /// would end a ReadLine) at once, or after an output line that holds enterAfter.
        /// </summary>
        public static string Run(string workDir, string exe, string args, out int exitCode, string enterAfter = null)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(BinDir, exe) + "\" " + args);
            psi.WorkingDirectory = workDir;
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi))
            {
                System.Text.StringBuilder output = new System.Text.StringBuilder();
                p.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e)
                {
                    if (e.Data == null)
                        return;
                    lock (output) output.AppendLine(e.Data);
                    if (enterAfter != null && e.Data.Contains(enterAfter))
                        p.StandardInput.Close();
                };
                p.BeginOutputReadLine();
                if (enterAfter == null)
                    p.StandardInput.Close();
                bool ended = p.WaitForExit(60000);
                if (!ended)
                    p.Kill();
                Assert.True(ended, exe + " did not end: " + output);
                p.WaitForExit();
                exitCode = p.ExitCode;
                return output.ToString();
            }
        }

        /// <summary>
        /// An mp3 file: an MPEG 1 Layer III frame header at 128 kbit/s, 47900 audio bytes in all
        /// (2.99 seconds), and an ID3v1.1 tag.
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
            byte[] file = new byte[47900 + 128];
            new byte[] { 0xff, 0xfb, 0x90, 0x00 }.CopyTo(file, 0);
            tag.CopyTo(file, 47900);
            File.WriteAllBytes(path, file);
        }
    }
}

namespace Jalrivio.Tests
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Threading;
    using Jalrivio.BackBone;
    using Jalrivio.BackBone.Managers;
    using Jalrivio.BackBone.Search;

    /// <summary>
    /// A setup in a scratch folder: the config file in the real format, and its object store.
    /// </summary>
    class Setup
    {
        public string Dir = TestSupport.NewTempDir();
        public string ConfigFile;
        public List<string> Messages = new List<string>();

        public Setup(string dataSources = "", string filters = "")
        {
            ConfigFile = Dir + "config.xml";
            File.WriteAllText(ConfigFile, "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n<Config>\n" +
                "<AppData directory=\"" + Dir + "\" />\n" + dataSources +
                "<Input type=\"Jalrivio.BackBone.Input.FileSystemInput\" enabled=\"True\" />\n" + filters + "</Config>\n");
        }

        public const string ImageFilter = "<Filter type=\"Jalrivio.BackBone.Filters.ImageFilter\" selector=\"extension=jpg\" param=\"\" />\n";
        public const string MusicFilter = "<Filter type=\"Jalrivio.BackBone.Filters.PythonFilter\" selector=\"extension=mp3\" param=\"musicfilter.py\" />\n";

        public static string Source(string folder, bool enabled = true)
        {
            return "<DataSource type=\"Jalrivio.BackBone.Input.FileSystemDataSource\" datasourcestring=\"" + folder +
                "\" scaninterval=\"72000000000\" lastscan=\"0\" enabled=\"" + enabled + "\" />\n";
        }

        public ConfigurationManager Config()
        {
            return new ConfigurationManager(ConfigFile);
        }

        /// <summary>
        /// A BackBone whose status messages are collected here too.
        /// </summary>
        public Jalrivio.BackBone.BackBone StartBackBone()
        {
            Jalrivio.BackBone.BackBone backbone = new Jalrivio.BackBone.BackBone(Config());
            backbone.statusManager.AddStatusDisplayer(delegate(string s, StatusMessageLevel l, IndexStatus i)
            {
                lock (Messages) Messages.Add(l + " " + i + " " + s);
            });
            return backbone;
        }

        /// <summary>
        /// Status messages arrive asynchronously: waits for one that starts with the text.
        /// </summary>
        public void WaitForMessage(string start, int count = 1)
        {
            for (int i = 0; i < 200; i++)
            {
                lock (Messages)
                    if (Messages.FindAll(m => m.StartsWith(start)).Count >= count)
                        return;
                Thread.Sleep(50);
            }
            Assert.True(false, "no status message \"" + start + "\" in: " + string.Join(" | ", Messages.ToArray()));
        }

        /// <summary>
        /// Creates the object store of this setup through BackBone and fills it with the objects,
        /// each indexed like the indexing run does; returns their ids.
        /// </summary>
        public int[] Store(params NameValueCollection[] objects)
        {
            new Jalrivio.BackBone.BackBone(Config()).ShutDown();
            BackDBConnector db = new BackDBConnector(Dir + "backbone.sqlite");
            IndexBuilder indexBuilder = new IndexBuilder(db);
            List<int> ids = new List<int>();
            db.BeginTransaction();
            foreach (NameValueCollection obj in objects)
            {
                int id = db.Insert("md_objects", obj);
                obj["id"] = id.ToString();
                indexBuilder.IndexProperties(obj);
                ids.Add(id);
            }
            db.CommitTransaction();
            db.Close();
            return ids.ToArray();
        }

        public static NameValueCollection Obj(params string[] keysAndValues)
        {
            NameValueCollection obj = new NameValueCollection();
            for (int i = 0; i < keysAndValues.Length; i += 2)
                obj[keysAndValues[i]] = keysAndValues[i + 1];
            return obj;
        }
    }
}
