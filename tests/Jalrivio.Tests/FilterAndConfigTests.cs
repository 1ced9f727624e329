/*
 * Checks the filter side of the back end on its own. It covers how a FilterEntry selector matches
 * a name-value object, which entries FilterManager picks, and what ImageFilter and PythonFilter do
 * to an object. It also covers how ConfigurationManager reads, rejects and writes its XML. Objects
 * are NameValueCollections built by Setup.Obj from key, value pairs. Configurations come from the
 * shipped file, or from a Setup whose second argument is raw Filter element XML read by Config().
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using Jalrivio.BackBone.Filters;
using Jalrivio.BackBone.Input;
using Jalrivio.BackBone.Managers;
using Xunit;

namespace Jalrivio.Tests
{
    /// <summary>
    /// Which filters an object gets, what they do, and the configuration they are read from.
    /// </summary>
    public class FilterAndConfigTests
    {
        [Fact]
        public void SelectionNeedsEveryTermAndAnyListedValue()
        {
            // Terms split at ; must all match, and values split at | are alternatives. So png
            // passes, gif fails on its extension, a directory fails on objecttype, and an object
            // with no objecttype key fails too.
            FilterEntry entry = new FilterEntry("extension=jpg|png;objecttype=file", new ImageFilter(""), "");
            Assert.True(entry.IsFit(Setup.Obj("objecttype", "file", "extension", "png")));
            Assert.False(entry.IsFit(Setup.Obj("objecttype", "file", "extension", "gif")));
            Assert.False(entry.IsFit(Setup.Obj("objecttype", "directory", "extension", "jpg")));
            Assert.False(entry.IsFit(Setup.Obj("extension", "jpg")));
            // An empty selector has no terms, so it fits any object.
            Assert.True(new FilterEntry("", new ImageFilter(""), "").IsFit(Setup.Obj("objecttype", "file")));
        }

        [Fact]
        public void FilterManagerGivesTheFittingFiltersInTheirOrder()
        {
            IFilter images = new ImageFilter("a"), all = new ImageFilter("b"), music = new ImageFilter("c");
            FilterManager manager = new FilterManager(new[] {
                new FilterEntry("extension=jpg", images, ""), new FilterEntry("", all, ""), new FilterEntry("extension=mp3", music, "") });
            // Results keep the list's order: jpg gives images then all, and mp3 gives all then
            // music. The empty selector in the middle fits both objects.
            Assert.Equal(new[] { images, all }, manager.GetObjectFilter(Setup.Obj("extension", "jpg")));
            Assert.Equal(new[] { all, music }, manager.GetObjectFilter(Setup.Obj("extension", "mp3")));
        }

        [Fact]
        public void ImageFilterChangesFileObjectsOnly()
        {
            ImageFilter filter = new ImageFilter("");
            // On Mono "p:ics\a.png" is one relative file name, as the filter rebuilds it.
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(3, 2))
                bitmap.Save("p:ics\\a.png", System.Drawing.Imaging.ImageFormat.Png);
            NameValueCollection file = filter.Filter(Setup.Obj("objecttype", "file", "drivelabel", "p", "directory", "ics", "filename", "a.png"));
            // The 3 by 2 bitmap comes back as width "3" and height "2", strings like every other
            // value of the object.
            Assert.Equal("image", file["mediatype"]);
            Assert.Equal("3", file["width"]);
            Assert.Equal("2", file["height"]);
            // A .jpg that holds text is not an image. The filter still returns the object, with
            // width and height "0", instead of throwing.
            File.WriteAllText("p:ics\\b.jpg", "not an image");
            NameValueCollection notImage = filter.Filter(Setup.Obj("objecttype", "file", "drivelabel", "p", "directory", "ics", "filename", "b.jpg"));
            Assert.Equal("0", notImage["width"]);
            Assert.Equal("0", notImage["height"]);
            // A directory object is passed on without a mediatype key.
            NameValueCollection dir = filter.Filter(Setup.Obj("objecttype", "directory", "filename", "pics"));
            Assert.Null(dir["mediatype"]);
        }

        [Fact]
        public void PythonFilterNeedsItsScriptAndPassesObjectsThroughWithoutProcess()
        {
            Setup missing = new Setup("", "<Filter type=\"Jalrivio.BackBone.Filters.PythonFilter\" selector=\"\" param=\"nosuch.py\" />\n");
            // The filter is built by reflection while the configuration is read. So the
            // missing-script error arrives wrapped in a TargetInvocationException, and its text is
            // on InnerException.
            Exception e = Assert.Throws<TargetInvocationException>(() => missing.Config());
            Assert.Equal("file nosuch.py does not exist", e.InnerException.Message);

            // The param names a script inside ext/. The script x = 1 defines nothing for the
            // filter to call.
            File.WriteAllText("ext/noprocess.py", "x = 1\n");
            Setup plain = new Setup("", "<Filter type=\"Jalrivio.BackBone.Filters.PythonFilter\" selector=\"\" param=\"noprocess.py\" />\n");
            IFilter filter = plain.Config().filters[0].Filter;
            NameValueCollection obj = Setup.Obj("objecttype", "file", "filename", "a.mp3");
            // With no function to call, the very same object comes back with its two keys
            // untouched, and the schema is empty.
            Assert.Same(obj, filter.Filter(obj));
            Assert.Equal(2, obj.Count);
            Assert.Empty(filter.GetSchema());
        }

        [Fact]
        public void ShippedConfigurationIsReadWhole()
        {
            ConfigurationManager config = new ConfigurationManager(TestSupport.ConfigFile);
            // The shipped file has one data source, C:\, so firstRun is false.
            Assert.False(config.firstRun);
            Assert.Equal("./AppData/", config.AppDataDir);
            Assert.Equal("C:\\", Assert.Single(config.datasources).InnerValue);
            // Inputs are keyed by the full type name of the input class.
            Assert.IsType<FileSystemInput>(config.inputs["Jalrivio.BackBone.Input.FileSystemInput"]);
            Assert.Equal(new[] { "extension=jpg|jpeg|png|gif|bmp", "extension=mp3" },
                config.filters.ConvertAll(f => f.GetSelectionString()).ToArray());
            // Filters keep file order, so index 1 is the mp3 entry, and its param names the
            // script.
            Assert.Equal("musicfilter.py", config.filters[1].FilterParam);
        }

        [Fact]
        public void NoDataSourceMeansFirstRunAndAnUnknownTypeThrows()
        {
            Assert.True(new Setup().Config().firstRun);
            Setup unknown = new Setup("", "<Filter type=\"Jalrivio.BackBone.Filters.NoSuchFilter\" selector=\"\" param=\"\" />\n");
            // Assert.Throws requires exactly Exception. An unknown filter type must therefore be
            // reported with a plain Exception, not a subclass or a reflection wrapper.
            Assert.Contains("not found", Assert.Throws<Exception>(() => unknown.Config()).Message);
        }

        [Fact]
        public void SavedConfigurationLoadsBackTheSameSetup()
        {
            // &amp; and &lt; are XML escapes in the source text, so saving must escape the read
            // values again for the reload to match. The second source, given false, checks that
            // this flag survives the round trip too.
            Setup setup = new Setup(Setup.Source("/data/a&amp;b") + Setup.Source("/data/off", false),
                Setup.ImageFilter.Replace("param=\"\"", "param=\"thumbs &amp; &lt;more&gt;\"") + Setup.MusicFilter);
            ConfigurationManager config = setup.Config();
            // Setting LastScan makes the saved file carry a scan time, which the reloaded node
            // must match.
            config.datasources[0].LastScan = new DateTime(2020, 1, 2);
            config.Save(setup.Dir + "saved.xml");

            ConfigurationManager loaded = new ConfigurationManager(setup.Dir + "saved.xml");
            // AppDataDir comes back as the Setup's folder, the one the first configuration was
            // read with.
            Assert.Equal(setup.Dir, loaded.AppDataDir);
            Assert.Equal(config.datasources.ConvertAll(d => d.ToXMLNode()), loaded.datasources.ConvertAll(d => d.ToXMLNode()));
            Assert.Equal(config.inputs.Keys, loaded.inputs.Keys);
            Assert.Equal(config.filters.ConvertAll(f => f.GetSelectionString() + " " + f.FilterParam + " " + f.Filter.GetType()),
                loaded.filters.ConvertAll(f => f.GetSelectionString() + " " + f.FilterParam + " " + f.Filter.GetType()));
        }
    }
}
