/*
 * Creates SQLite stores directly through BackDBConnector and checks the md_objects table it builds
 * from a list of property descriptions. It then runs the insert, update, remove, bulk insert,
 * clear and query-string operations on a Setup store and inspects both tables with plain SQL
 * through GetTable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Jalrivio.BackBone;
using Xunit;

namespace Jalrivio.Tests
{
    /// <summary>
    /// BackDBConnector: the object table from a schema, and the row operations on it.
    /// </summary>
    public class StoreTests
    {
        static NameValueCollection Property(string name, string type)
        {
            // A schema entry whose description is its own name; CreateDatabase reads propertyName
            // and propertyType from it.
            return Setup.Obj("propertyName", name, "propertyType", type, "description", name);
        }

        [Fact]
        public void CreateDatabaseTypesColumnsFromTheSchemaAndRejectsUnknownTypes()
        {
            string dir = TestSupport.NewTempDir();
            BackDBConnector.CreateDatabase(dir + "store.sqlite", new List<NameValueCollection> {
                Property("ID", "int"), Property("objectType", "string"), Property("name", "string"), Property("size", "int"),
                Property("modified", "datetime"), Property("length", "timespan") });
            BackDBConnector db = new BackDBConnector(dir + "store.sqlite");
            Dictionary<string, string> types = new Dictionary<string, string>();
            foreach (NameValueCollection column in db.GetTable("pragma table_info(md_objects)"))
                types[column["name"]] = column["type"];
            db.Close();
            // ID comes back as lower-case id while other names keep their case; string maps to
            // TEXT, and int, datetime and timespan all map to INTEGER.
            Assert.Equal(new Dictionary<string, string> { { "id", "INTEGER" }, { "objectType", "TEXT" }, { "name", "TEXT" },
                { "size", "INTEGER" }, { "modified", "INTEGER" }, { "length", "INTEGER" } }, types);

            // A property type other than those four makes CreateDatabase throw
            // NotImplementedException.
            Assert.Throws<NotImplementedException>(() => BackDBConnector.CreateDatabase(dir + "bad.sqlite",
                new List<NameValueCollection> { Property("colour", "rgb") }));
        }

        [Fact]
        public void RowsAreInsertedUpdatedAndRemovedWithTheirIndexTokens()
        {
            Setup setup = new Setup();
            setup.Store();
            BackDBConnector db = new BackDBConnector(setup.Dir + "backbone.sqlite");
            int first = db.Insert("md_objects", Setup.Obj("objecttype", "file", "filename", "alpha.txt"));
            int second = db.Insert("md_objects", Setup.Obj("objecttype", "file", "filename", "beta.txt"));
            // Ids follow each other, the second being one more than the first.
            Assert.Equal(first + 1, second);

            db.UpdateObject(first, Setup.Obj("filename", "gamma.txt"));
            // Tokens are stored for both rows, so removing the first must take its token out of
            // md_searchindex along with its object row.
            db.StoreFullTextToken(first, "filename", "gamma");
            db.StoreFullTextToken(second, "filename", "beta");
            db.RemoveObject(first);
            NameValueCollection[] left = db.GetTable("select * from md_objects");
            Assert.Single(left);
            Assert.Equal("beta.txt", left[0]["filename"]);
            NameValueCollection[] tokens = db.GetTable("select * from md_searchindex");
            Assert.Single(tokens);
            Assert.Equal("beta", tokens[0]["token"]);

            // The two rows carry different properties; a column a row lacks reads back as the
            // empty string.
            db.InsertRows("md_objects", new[] { Setup.Obj("objecttype", "file", "filename", "x"), Setup.Obj("objecttype", "directory") });
            NameValueCollection[] rows = db.GetTable("select * from md_objects where objecttype = 'directory'");
            Assert.Equal("", rows[0]["filename"]);
            // Three rows: beta.txt plus the two just inserted.
            Assert.Equal(3, db.GetTable("select * from md_objects").Length);

            db.ClearTable("md_objects");
            Assert.Empty(db.GetTable("select * from md_objects"));

            // A failed insert in its own transaction rolls back the rows before it.
            Assert.ThrowsAny<Exception>(() => db.InsertRowsInTransaction("md_objects",
                new[] { Setup.Obj("id", "900", "objecttype", "file"), Setup.Obj("id", "900", "objecttype", "file") }));
            Assert.Empty(db.GetTable("select * from md_objects"));

            // Each @name is replaced by its value as an SQL string literal, with the quote in it's
            // doubled, and @tx is not cut short by the shorter name @t.
            Assert.Equal("select 'it''s', 'file' from md_objects", db.ResolveQueryString("select @t, @tx from md_objects",
                new Hashtable { { "t", "it's" }, { "tx", "file" } }));
            db.Close();
        }
    }
}
