/*
 * Read-side queries over backbone.sqlite: free-form queries go through
 * ObjectQueryLanguageInterpreter, and fixed SQL over the md_objects and md_schema tables goes
 * through BackDBConnector.GetTable. Every result value arrives as a string, and counts are parsed
 * back with int.TryParse, so rows with an unparsable count are skipped. The connector is either
 * passed in, and may then be shared with other users of it, or opened on the app data directory's
 * file; Close closes it either way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;




using Jalrivio.BackBone.Utils;
using Jalrivio.BackBone.Managers;


namespace Jalrivio.BackBone
{
    public class BackBoneQuery : IQuery
    {
        private BackDBConnector backdbConnector = null;
        private ObjectQueryLanguageInterpreter queryLanguageInterpreter = null;

        public NameValueCollection[] Query(string query)
        {
            return queryLanguageInterpreter.Query(query,512);
        }

        /// <summary>
        /// Accepts only names of letters, digits and underscores, e.g. "artist_name"; "a b", "x;y",
        /// empty and null fail. char.IsLetterOrDigit also accepts non-Latin letters. Property names
        /// are pasted into SQL text, so callers check them here first.
        /// </summary>
        private static bool IsPlainIdentifier(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            foreach (char c in name)
            {
                if (!char.IsLetterOrDigit(c) && c != '_')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Counts objects per distinct non-null value of property and keeps values seen at least
        /// minnum times whose text is at least two characters long. Example: with minnum 3 and
        /// values rock×5, jazz×2 and x×9, the result is {rock: 5}.
        /// </summary>
        public Dictionary<string,int> AggregateProperties(string property, int minnum)
        {
            if (!IsPlainIdentifier(property))
                return new Dictionary<string, int>();

            Hashtable hs=new Hashtable();
            // Only minnum is bound as a parameter; the property name was checked above.
            hs["minnum"] = minnum;

            NameValueCollection[] propVals = backdbConnector.GetTable("select * from (select " + property + ", count(id) as cnt from md_objects where "+property+" is not null group by "+property+") where cnt >= @minnum and length(" + property + ") >= 2 order by cnt desc",hs);
            Dictionary<string, int> ret = new Dictionary<string, int>();
            foreach (NameValueCollection g in propVals)
            {

                int cnt = 0;
                if (int.TryParse(g["cnt"], out cnt))
                    ret[g[property]] = cnt;
            }
            return ret;
        }

        public Dictionary<string, int> GetAlbums()
        {

            // Counts image objects per directory and keeps directories with more than six, so 7
            // images qualify and 6 do not.
            string query="select * from (select directory, count(id) as cnt "+
 " from md_objects where mediatype = \"image\" "+
 " group by directory ) "+
 " where cnt > 6";

            NameValueCollection[] propVals = backdbConnector.GetTable(query);
            Dictionary<string, int> ret = new Dictionary<string, int>();
            foreach (NameValueCollection g in propVals)
            {

                int cnt = 0;
                if (int.TryParse(g["cnt"], out cnt))
                    ret[g["directory"]] = cnt;
            }
            return ret;
        }

        public Dictionary<string, NameValueCollection> GetSchema()
        {
            Profiler.StartProc("Backbone GetSchema");
            var ret = new Dictionary<string, NameValueCollection>();
            // Rows are keyed by propertyName; if two rows share one, the later row replaces the
            // earlier.
            NameValueCollection[] schemaRows = backdbConnector.GetTable("select * from md_schema");
            foreach (NameValueCollection nvc in schemaRows)
            {
                ret[nvc["propertyName"]]=nvc;
            }


            Profiler.FinishProc();
            return ret;
        }

        /// <summary>
        /// GetSchema with one more key per property, "sample": one stored value of it, empty when
        /// none is stored.
        /// </summary>
        public Dictionary<string, NameValueCollection> GetSchemaWithSamples()
        {
            Dictionary<string, NameValueCollection> ret = GetSchema();
            // Only the NameValueCollections are changed in this loop, never the dictionary itself,
            // so iterating its keys stays valid.
            foreach (string property in ret.Keys)
            {
                NameValueCollection[] rows = new NameValueCollection[0];
                // The property name goes into the SQL, so it must first pass IsPlainIdentifier.
                if (IsPlainIdentifier(property))
                    rows = backdbConnector.GetTable("select " + property + " from md_objects where " + property + " is not null and " + property + " <> '' limit 1");
                // A name failing the check keeps the empty rows array and so gets an empty sample.
                ret[property]["sample"] = rows.Length > 0 ? rows[0][property] : "";
            }
            return ret;
        }

        /// <summary>
        /// The newest filedate among stored objects; DateTime.MinValue when there is none.
        /// </summary>
        public DateTime GetLastModification()
        {
            NameValueCollection[] rows = backdbConnector.GetTable("select max(filedate) as lastmod from md_objects");
            long ticks = 0;
            // filedate is read as ticks. On an empty table, max() yields one row with NULL, which
            // GetTable turns into an empty string, so TryParse fails and MinValue is returned.
            if (rows.Length == 0 || !long.TryParse(rows[0]["lastmod"], out ticks))
                return DateTime.MinValue;
            return new DateTime(ticks);
        }

        public void Close()
        {
            backdbConnector.Close();
        }

        /// <summary>
        /// Shares the given connector, so Close also closes it for its other users.
        /// </summary>
        public BackBoneQuery(BackDBConnector connector)
        {
            backdbConnector = connector;
            queryLanguageInterpreter = new ObjectQueryLanguageInterpreter(backdbConnector);
        }

        public BackBoneQuery(string appDataDir)
        {
            backdbConnector = new BackDBConnector(appDataDir + "backbone.sqlite");
            queryLanguageInterpreter = new ObjectQueryLanguageInterpreter(backdbConnector);
        }
    }
}
