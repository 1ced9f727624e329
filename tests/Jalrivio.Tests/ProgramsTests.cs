/*
 * Runs the console programs as separate processes through TestSupport.Run and checks their exit
 * codes and output, and calls the music filter from the test configuration directly on an MP3 file
 * written for it. SchemaExport gets an install tree of its own built around a Setup store, so the
 * sample values in its HTML come from a known object.
 */
using System.Collections.Specialized;
using System.IO;
using Jalrivio.BackBone.Managers;
using Xunit;

namespace Jalrivio.Tests
{
    /// <summary>
    /// The console programs as their README commands start them, and the shipped music filter.
    /// </summary>
    public class ProgramsTests
    {
        [Fact]
        public void SchemaExportWritesEveryPropertyWithTypeDescriptionAndSample()
        {
            // An install tree of its own: bin/ to start in, conf/, ext/ and AppData/ beside it,
            // and a store with one object.
            Setup setup = new Setup("", Setup.ImageFilter + Setup.MusicFilter);
            setup.Store(Setup.Obj("objecttype", "file", "filename", "song.mp3", "artist", "Ella"));
            foreach (string folder in new[] { "bin", "conf", "ext", "AppData" })
                Directory.CreateDirectory(setup.Dir + folder);
            // Copies the store's configuration into conf/ beside bin/, the layout of the install
            // tree.
            File.Copy(setup.ConfigFile, setup.Dir + "conf/Jalrivio.config.xml");
            File.Copy("ext/musicfilter.py", setup.Dir + "ext/musicfilter.py");
            int rc;
            // Started inside bin/, while the report is read from the folder above it.
            TestSupport.Run(setup.Dir + "bin", "SchemaExport.exe", "", out rc);
            Assert.Equal(0, rc);
            string html = File.ReadAllText(setup.Dir + "schema.html");
            Assert.Contains("<td>propertyName</td><td>propertyType</td><td>description</td><td>sample</td>", html);
            // filename and artist show the values of the one stored object as their samples.
            Assert.Contains("<td>filename</td><td>string</td><td>Name of the file, or directory</td><td>song.mp3</td>", html);
            // width comes from the image filter's schema, but no stored object has it, so its
            // sample cell is empty.
            Assert.Contains("<td>width</td><td>int</td><td>Width of the image in pixels</td><td></td>", html);
            Assert.Contains("<td>artist</td><td>string</td><td>Artist of the track</td><td>Ella</td>", html);
        }

        [Fact]
        public void ConsoleTestPrintsUsageWithoutArgument()
        {
            int rc;
            string output = TestSupport.Run(TestSupport.BinDir, "Jalrivio.ConsoleTest.exe", "", out rc);
            // With no argument, only the usage line is printed.
            Assert.Equal("usage: consoletest <directory to index>", output.Trim());
        }

        [Fact]
        public void ConsoleTestReportsMissingDirectoryAndEndsWithItsInput()
        {
            int rc;
            string output = TestSupport.Run(TestSupport.BinDir, "Jalrivio.ConsoleTest.exe", "/no/such/folder", out rc, "Can't find directory");
            Assert.Contains("indexing started, press enter to stop", output);
            // The forward slashes of the argument come back as backslashes, with a trailing
            // backslash, in the error line, and the run still exits with 0.
            Assert.Contains("Can't find directory \\no\\such\\folder\\", output);
            Assert.Equal(0, rc);
        }

        [Fact]
        public void PythonFilterReturnsTheMp3Tag()
        {
            ConfigurationManager config = new ConfigurationManager(TestSupport.ConfigFile);
            // The music filter is picked from the configured filters by its FilterParam, the
            // script name.
            FilterEntry music = config.filters.Find(f => f.FilterParam == "musicfilter.py");
            NameValueCollection file = new NameValueCollection();
            file["objecttype"] = "file";
            file["drivelabel"] = "t";
            file["directory"] = "est";
            file["filename"] = "song.mp3";
            file["extension"] = "mp3";
            // IsFit must accept the file description before Filter is called on it.
            Assert.True(music.IsFit(file));
            // On Mono "t:est\song.mp3" is one relative file name.
            TestSupport.WriteMp3("t:est\\song.mp3", "Blue Moon", "Ella", "Songbook", "1956", 7);

            // The description's drivelabel t, directory est and filename song.mp3 name the file
            // written above.
            NameValueCollection tagged = music.Filter.Filter(file);

            Assert.Equal("Blue Moon", tagged["title"]);
            Assert.Equal("Ella", tagged["artist"]);
            Assert.Equal("Songbook", tagged["album"]);
            Assert.Equal("1956", tagged["year"]);
            Assert.Equal("nice", tagged["comment"]);
            Assert.Equal("7", tagged["track"]);
            Assert.Equal("17", tagged["genre"]);
            Assert.Equal("music", tagged["mediatype"]);
            Assert.Equal("2", tagged["length"]);
            // GetSchema gives each property's type and description joined by a semicolon.
            Assert.Equal("timespan;Length of the track in seconds", music.Filter.GetSchema()["length"]);
        }
    }
}
