/*
 * Builds an HTML report of the schema returned by the query: each source maps to a collection of
 * named sample values, and each source becomes one table row. The column names come from one
 * source and are used to look up values in every row. The page is written to schema.html.
 */
using Jalrivio.BackBone;
using Jalrivio.BackBone.Managers;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace SchemaExport
{
    class Program
    {
        static void Main(string[] args)
        {
            // Moves to the parent directory first, so the relative config path and the output path
            // both resolve from there.
            Directory.SetCurrentDirectory("..");

            string configFile = "./conf/Jalrivio.config.xml";
            ConfigurationManager config = new ConfigurationManager(configFile);
            BackBone backbone = new BackBone(config);
            BackBoneQuery query = new BackBoneQuery(config.AppDataDir);

            Dictionary<string, NameValueCollection> schema =  query.GetSchemaWithSamples();

            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<html><title>Current Jalrivio/BackBone schema</title>");
            sb.AppendLine("<body><h1>Current Jalrivio/BackBone schema</h1>");
            sb.AppendLine("<h3>@current as of " + DateTime.Now.ToString() + "</h3>");

            sb.AppendLine("<table border='1'><tr>");
            var eSchema = schema.Keys.GetEnumerator();
            // With an empty schema, MoveNext returns false and Current stays null, so no column
            // is written.
            eSchema.MoveNext();
            var firstKey = eSchema.Current;
            List<string> keys = new List<string>();

            // Columns come only from whichever source the dictionary enumerates first; a key found
            // only in other sources gets no column.
            if (firstKey != null)
                foreach (string key in schema[firstKey])
                {
                    keys.Add(key);
                    sb.Append("<td>" + key + "</td>");
                }
            sb.AppendLine("</tr>");
            foreach (string source in schema.Keys)
            {
                sb.Append("<tr>");
                foreach (string key in keys)
                {
                    // A source lacking one of the column keys gives null from the
                    // NameValueCollection indexer, which concatenates as an empty cell.
                    sb.Append("<td>" + schema[source][key] + "</td>");
                }
                sb.AppendLine("</tr>");
            }
            sb.AppendLine("</html>");

            // Overwrites any existing schema.html.
            System.IO.File.WriteAllText("./schema.html", sb.ToString());
        }
    }
}
