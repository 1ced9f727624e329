/*
 * Each test builds a Setup store, fills it through Store, opens a BackBoneQuery on its directory
 * and closes the query at the end. Names reduces results to sorted file names, so the assertions
 * do not depend on result order. The tests cover the OQL operators and escapes, the messages for
 * malformed queries, the 512-result limit, and aggregates, albums, schema, samples and the last
 * modification date.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Jalrivio.BackBone;
using Xunit;

namespace Jalrivio.Tests
{
    /// <summary>
    /// BackBoneQuery over a store filled the way the indexing run fills it: OQL, aggregates,
    /// albums, schema and the last modification.
    /// </summary>
    public class QueryTests
    {
        static string[] Names(NameValueCollection[] results)
        {
            // Sorting makes each comparison independent of the order Query returns.
            return results.Select(r => r["filename"]).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void OqlFiltersOrsValuesAndMatchesWordsAsPrefixes()
        {
            Setup setup = new Setup("", Setup.MusicFilter);
            int[] ids = setup.Store(
                Setup.Obj("objecttype", "file", "filename", "report.doc", "extension", "doc", "filesize", "100"),
                Setup.Obj("objecttype", "file", "filename", "holiday.jpg", "extension", "jpg", "filesize", "5000"),
                Setup.Obj("objecttype", "file", "filename", "song.mp3", "extension", "mp3", "filesize", "3000", "title", "Say \"hi\" \\ now"));
            BackBoneQuery query = new BackBoneQuery(setup.Dir);

            Assert.Equal(new[] { "holiday.jpg" }, Names(query.Query("extension=jpg")));
            // | separates alternative values of one property, so jpg|mp3 matches two files.
            Assert.Equal(new[] { "holiday.jpg", "song.mp3" }, Names(query.Query("extension=jpg|mp3")));
            // % matches part of a value: port lies inside report.doc.
            Assert.Equal(new[] { "report.doc" }, Names(query.Query("filename%port")));
            // ; joins conditions that must all hold: 3000 is the only size above 1000 and below
            // 4000.
            Assert.Equal(new[] { "song.mp3" }, Names(query.Query("filesize>1000;filesize<4000")));
            // The OQL text is title="Say \"hi\" \\ now"; decoding its escapes gives back the
            // stored title with its quotes and backslash.
            Assert.Equal(new[] { "song.mp3" }, Names(query.Query("title=\"Say \\\"hi\\\" \\\\ now\"")));
            // A bare word is matched as the start of an indexed word, so rep finds report, and ;
            // adds the size condition.
            Assert.Equal(new[] { "report.doc" }, Names(query.Query("rep;filesize<1000")));
            // The word finds only report.doc, which is not a jpg, so the result is empty.
            Assert.Empty(query.Query("rep;extension=jpg"));

            NameValueCollection[] found = query.Query("holi");
            Assert.Single(found);
            // The found row's id is the second id that Store returned.
            Assert.Equal(ids[1].ToString(), found[0]["id"]);
            query.Close();
        }

        [Fact]
        public void OqlErrorsNameTheFault()
        {
            Setup setup = new Setup();
            setup.Store();
            BackBoneQuery query = new BackBoneQuery(setup.Dir);
            // Each malformed query throws a plain Exception whose message starts with the fault: |
            // with no operator, a hyphen in a property name, an empty value, nothing after |, an
            // unclosed quote, and \b, which is not an accepted escape.
            Assert.StartsWith("Invalid operator", Assert.Throws<Exception>(() => query.Query("extension|jpg")).Message);
            Assert.StartsWith("Invalid property", Assert.Throws<Exception>(() => query.Query("ext-ension=jpg")).Message);
            Assert.StartsWith("No value for property", Assert.Throws<Exception>(() => query.Query("extension=")).Message);
            Assert.StartsWith("No value after \"or\"", Assert.Throws<Exception>(() => query.Query("extension=jpg|")).Message);
            Assert.StartsWith("unclosed escape string", Assert.Throws<Exception>(() => query.Query("title=\"abc")).Message);
            Assert.StartsWith("Invalid escaped character", Assert.Throws<Exception>(() => query.Query("title=\"a\\bc\"")).Message);
            query.Close();
        }

        [Fact]
        public void QueryReturnsAtMost512Objects()
        {
            Setup setup = new Setup();
            // 520 files are stored, and Query returns only the first 512.
            setup.Store(Enumerable.Range(0, 520).Select(i => Setup.Obj("objecttype", "file", "filename", "f" + i)).ToArray());
            BackBoneQuery query = new BackBoneQuery(setup.Dir);
            Assert.Equal(512, query.Query("objecttype=file").Length);
            query.Close();
        }

        [Fact]
        public void AggregatesAlbumsSchemaSamplesAndLastModification()
        {
            Setup setup = new Setup("", Setup.ImageFilter + Setup.MusicFilter);
            List<NameValueCollection> objects = new List<NameValueCollection>();
            // Stored counts: artist Ella 3 (with filedates 1000 to 1002), Bo 1 and X 4; images 7
            // in \pics and 6 in \few; text files 7 in \docs.
            for (int i = 0; i < 3; i++) objects.Add(Setup.Obj("objecttype", "file", "artist", "Ella", "filedate", (1000 + i).ToString()));
            objects.Add(Setup.Obj("objecttype", "file", "artist", "Bo"));
            for (int i = 0; i < 4; i++) objects.Add(Setup.Obj("objecttype", "file", "artist", "X"));
            for (int i = 0; i < 7; i++) objects.Add(Setup.Obj("objecttype", "file", "directory", "\\pics", "mediatype", "image"));
            for (int i = 0; i < 6; i++) objects.Add(Setup.Obj("objecttype", "file", "directory", "\\few", "mediatype", "image"));
            for (int i = 0; i < 7; i++) objects.Add(Setup.Obj("objecttype", "file", "directory", "\\docs", "mediatype", "text"));
            setup.Store(objects.ToArray());
            BackBoneQuery query = new BackBoneQuery(setup.Dir);

            Dictionary<string, int> artists = query.AggregateProperties("artist", 2);
            Assert.Equal(new Dictionary<string, int> { { "Ella", 3 } }, artists);
            Assert.Equal(2, query.AggregateProperties("artist", 1).Count);
            // A property name with SQL text after it yields an empty dictionary.
            Assert.Empty(query.AggregateProperties("artist from md_objects;--", 1));

            // Only \pics is listed: \few has 6 images against the 7 in \pics, and \docs holds
            // text, not images.
            Assert.Equal(new Dictionary<string, int> { { "\\pics", 7 } }, query.GetAlbums());

            Dictionary<string, NameValueCollection> schema = query.GetSchema();
            Assert.Equal("int", schema["width"]["propertyType"]);
            Assert.Equal("Name of the file, or directory", schema["filename"]["description"]);

            Dictionary<string, NameValueCollection> samples = query.GetSchemaWithSamples();
            // GetSchemaWithSamples has the same properties as GetSchema, each also given a sample.
            Assert.Equal(schema.Keys, samples.Keys);
            Assert.Contains(samples["artist"]["sample"], new[] { "Ella", "Bo", "X" });
            // No stored object has a width, so its sample is the empty string, while its type
            // still comes from the schema.
            Assert.Equal("", samples["width"]["sample"]);
            Assert.Equal("int", samples["width"]["propertyType"]);

            // The last modification is the highest filedate, 1002, read as DateTime ticks.
            Assert.Equal(new DateTime(1002), query.GetLastModification());
            query.Close();

            Setup empty = new Setup();
            empty.Store();
            BackBoneQuery emptyQuery = new BackBoneQuery(empty.Dir);
            // A store with no objects gives DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, emptyQuery.GetLastModification());
            emptyQuery.Close();
        }
    }
}
