/*
 * Declares the query side of the store: it returns name-value rows for a query string,
 * string-to-count maps for a property and for albums, per-key schemas, and the last modification
 * time.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Jalrivio.BackBone
{
    public interface IQuery
    {
        // querying
        NameValueCollection[] Query(string query);
        Dictionary<string, int> AggregateProperties(string property, int minnum);
        Dictionary<string, int> GetAlbums();
        Dictionary<string, NameValueCollection> GetSchema();
        DateTime GetLastModification();
    }
}
