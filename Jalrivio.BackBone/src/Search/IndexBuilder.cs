/*
 * Feeds the properties of one record into a full-text index. Every property not in the excluded
 * list is tokenized, tokens with no ASCII letter or digit or shorter than three characters are
 * dropped, and each remaining token is stored with the record's numeric id and property name.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Jalrivio.BackBone.Search
{
    public class IndexBuilder
    {
        private BackDBConnector dbConnection = null;
        /// <summary>
        /// These keys, "id" among them, are never tokenized.
        /// </summary>
        private List<string> nonIndexedProperties = new List<string>(
            new string[] { "id", "objecttype", "extension", "drivelabel",
                "filedate", "filesize", "genre", "track", "year" });

        public IndexBuilder(BackDBConnector connection)
        {
            dbConnection = connection;
        }

        public void IndexProperties(System.Collections.Specialized.NameValueCollection nvc)
        {
            // int.Parse throws if the "id" entry is missing or not numeric.
            int id = int.Parse(nvc["id"]);
            foreach (string name in nvc)
            {
                if (nonIndexedProperties.Contains(name)) continue;
                string textData = nvc[name];
                // No stopword list is passed, and the minimum length is 3, so "a" and "an" are
                // dropped while "the" is kept.
                string[] tokens = TextProcessor.FilterTokens(TextProcessor.Tokenize(textData), null, 3);
                foreach (string s in tokens)
                {
                    dbConnection.StoreFullTextToken(id, name, s);
                }
                
            }
        }

    }
}
