/*
 * Creates and edits the SQLite object store. A static CreateDatabase builds md_objects with one
 * column per schema property, plus the schema and search-index tables, on its own short-lived
 * connection. The instance methods then work on the connection opened by DBConnector. They store
 * full-text tokens, update object columns and delete objects together with their tokens. Because
 * GetSchema supplies no statements, CreateDatabase must run on a missing file before an instance
 * is constructed on it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.Specialized;
using System.Data.SQLite;
using Jalrivio.BackBone.Utils;


namespace Jalrivio.BackBone
{
    public class BackDBConnector : DBConnector
    {
        /// <summary>
        /// The empty array means the base class creates no tables when the file is missing, since
        /// the md_objects column set is known only from the collected schema.
        /// </summary>
        internal override string[] GetSchema()
        {
            return new string[] { };
        }

        public BackDBConnector(string filename)
            : base(filename)
        { }

        /// <summary>
        /// Builds md_objects from the collected schema. The object table is placed first, then the
        /// per-property indexes in reverse order, then the fixed statements, because those index
        /// md_objects as well.
        /// </summary>
        public static bool CreateDatabase(string filename, List<NameValueCollection> cSchema)
        {


            SQLiteConnection dbConnection = new SQLiteConnection("Data Source=" + filename + ";Compress=False;Synchronous=Off;UTF8Encoding=True;Version=3;FailIfMissing=False");
            dbConnection.Open();

            // Copying dbSchema keeps its fixed statements at the end of the list, while generated
            // statements are inserted at the front below.
            List<string> setupQuerys = new List<string>(dbSchema);
           

            StringBuilder objectDBSchema = new StringBuilder();


            objectDBSchema.Append("CREATE TABLE 'md_objects' ('id' INTEGER PRIMARY KEY NOT NULL, 'objectType' TEXT NOT NULL");
            foreach (NameValueCollection property in cSchema)
            {
                string pName = property["propertyName"];
                string pType = "TEXT";

                // SQLite column names ignore case, so "id" and "objecttype" are skipped in any case.
                if (pName.ToLowerInvariant() == "id" || pName.ToLowerInvariant() == "objecttype")
                    continue;

                // An unknown type throws before any statement runs, because the statements execute
                // only after this loop has built them all.
                switch (property["propertyType"])
                {
                    case "string":
                        pType = "TEXT";
                        break;
                    case "int":
                        pType = "INTEGER";
                        break;
                    // Dates and time spans are stored as INTEGER columns.
                    case "datetime":
                        pType = "INTEGER";
                        break;
                    case "timespan":
                        pType = "INTEGER";
                        break;
                    default:
                        throw new NotImplementedException("unknown db type: " + property["propertyType"]);
                }

                // Inserting at position zero reverses the order: properties a then b give [idx_b,
                // idx_a, fixed...], and after the CREATE TABLE insert the list is [CREATE TABLE,
                // idx_b, idx_a, fixed...].
                setupQuerys.Insert(0, "CREATE INDEX 'idx_" + pName + "' on md_objects (" + pName + " ASC);");

                objectDBSchema.Append(", '" + pName + "'  " + pType);
            }
            setupQuerys.Insert(0, objectDBSchema + ");\n");


            // No transaction is opened, so each statement commits on its own; an exception leaves
            // the earlier statements applied.
            foreach (string sql in setupQuerys)
            {

                SQLiteCommand command = dbConnection.CreateCommand();
                try
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
                finally
                {
                    if (command != null) command.Dispose();
                }
            }

            dbConnection.Close();
            return true;
        }

         /// <summary>
         /// The first entry indexes md_objects, so it can run only after the generated CREATE
         /// TABLE.
         /// </summary>
         private static string[] dbSchema = new string[]{
            "CREATE INDEX idx_objecttype on md_objects (objectType ASC);",
            "CREATE TABLE 'md_schema' ('id' INTEGER PRIMARY KEY NOT NULL, 'propertyName' TEXT NOT NULL, 'propertyType' TEXT NOT NULL, 'description' TEXT NOT NULL); ",
            "CREATE TABLE 'md_searchindex' ('id' INTEGER PRIMARY KEY NOT NULL, 'objectID' INTEGER NOT NULL, 'property' TEXT NOT NULL, 'token' TEXT NOT NULL, 'iweight' INTEGER NOT NULL DEFAULT (1) );",
            "CREATE INDEX 'idx_searchvalue' on md_searchindex (token ASC);",
            "CREATE INDEX 'idx_objectid' on md_searchindex (objectID ASC);",
        };

        public void StoreFullTextToken(int objectID, string property, string token)
        {

            using (SQLiteCommand command = dbConnection.CreateCommand())
            {
                // iweight is not supplied, so each token row takes the column default of 1.
                string insertQuery = "insert into md_searchindex (objectID, property, token) ";
                insertQuery += " values (@objectID, @property, @token)";

                command.CommandText = insertQuery;

                // Parameter names are given without the @ prefix; System.Data.SQLite matches them
                // to @objectID, @property and @token in the text.
                command.Parameters.AddWithValue("objectID", objectID);
                command.Parameters.AddWithValue("property", property);
                command.Parameters.AddWithValue("token", token);

                command.ExecuteNonQuery();
            }

        }


        /// <summary>
        /// Keys become column names unescaped; a key named "objectID" would collide with the
        /// parameter of the where clause.
        /// </summary>
        public void UpdateObject(int objectID, NameValueCollection objInfo)
        {
            SQLiteCommand command = null;
            int rowsUpdated=0;

            using (command = dbConnection.CreateCommand())
            {

                List<string> updateQuery=new List<string>();
                // Each key is used both as the column name and as the parameter name, so it must
                // be an existing md_objects column made of identifier characters.
                foreach (string mdfKey in objInfo.Keys)
                {
                    updateQuery.Add(mdfKey + "=@"+mdfKey);
                    command.Parameters.AddWithValue(mdfKey, objInfo[mdfKey]);
                }

                // An empty collection leaves the set list empty, and SQLite rejects the resulting
                // statement as a syntax error.
                command.CommandText = "update md_objects set " + string.Join(", ", updateQuery.ToArray()) + " where id=@objectID";
                command.Parameters.AddWithValue("objectID", objectID);
                // The count is not checked, so an objectID with no row updates nothing and raises
                // no error.
                rowsUpdated = command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Search tokens are deleted before the object so no index rows point to a missing object.
        /// </summary>
        public void RemoveObject(int objectID)
        {
            SQLiteCommand command = null;
            int rowsUpdated = 0;

            // Each delete uses a fresh command; both run inside whatever transaction is open on
            // the shared connection, such as the one BackBone begins.
            using (command = dbConnection.CreateCommand())
            {
                command.CommandText = "delete from md_searchindex where objectID = @objectID";
                command.Parameters.AddWithValue("objectID", objectID);
                rowsUpdated = command.ExecuteNonQuery();
            }
            using (command = dbConnection.CreateCommand())
            {
                // Removing an id that does not exist deletes zero rows in both statements without
                // error.
                command.CommandText = "delete from md_objects where id = @objectID";
                command.Parameters.AddWithValue("objectID", objectID);
                rowsUpdated = command.ExecuteNonQuery();
            }


        }


    }
}
