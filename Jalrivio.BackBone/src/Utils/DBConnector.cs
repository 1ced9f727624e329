/*
 * Abstract base for the SQLite stores that owns one SQLiteConnection. It creates the database file
 * from the subclass's GetSchema statements when the file is missing, and opens it in the
 * constructor. Reads return each row as a NameValueCollection of strings keyed by column name, and
 * inserts bind values as parameters named after the keys. BeginTransaction and CommitTransaction
 * track one transaction at a time. All commands run on the shared connection, so they fall inside
 * whatever transaction is open on it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace Jalrivio.BackBone.Utils
{
    public abstract class DBConnector
    {

        /// <summary>
        /// Set by CreateDatabase and set again by InitDBConnection; only the second connection
        /// stays open.
        /// </summary>
        internal SQLiteConnection dbConnection = null;


        private SQLiteTransaction cTransaction = null;

        /// <summary>
        /// Called from the base constructor through CreateDatabase, so an override runs before the
        /// subclass constructor's body and cannot rely on fields set there. Each entry is executed
        /// as one statement.
        /// </summary>
        internal abstract string[] GetSchema();


        private bool CreateDatabase(string dbFile)
        {

            // FailIfMissing=False lets SQLite create the file; the connection is closed again once
            // every schema statement has run.
            dbConnection = new SQLiteConnection("Data Source=" + dbFile + ";Compress=False;Synchronous=Off;UTF8Encoding=True;Version=3;FailIfMissing=False");
            dbConnection.Open();

            string[] cSchema = GetSchema();

            // Statements run in order without a transaction; the first failing one throws and the
            // rest are not run.
            foreach (string line in cSchema)
            {
                SQLiteCommand command = dbConnection.CreateCommand();
                try
                { 
                    command.CommandText = line;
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


        private bool InitDBConnection(string dbFile)
        {

            // The schema is applied only when the file does not exist, so an existing file is
            // opened as it is.
            if (!File.Exists(dbFile))
            {
                CreateDatabase(dbFile);
            }

            dbConnection = new SQLiteConnection("Data Source=" + dbFile + ";Compress=False;Synchronous=Off;UTF8Encoding=True;Version=3");
            dbConnection.Open();

            return true;
        }

        public DBConnector(string filename)
        {
            InitDBConnection(filename);
        }

        public virtual void Close()
        {
            dbConnection.Close();
        }

        /// <summary>
        /// Replaces cTransaction; later commands on the connection belong to this transaction until
        /// it is committed.
        /// </summary>
        public void BeginTransaction()
        {
            cTransaction = dbConnection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            // Nothing happens if no transaction was ever begun or the current one has no
            // connection.
            if (cTransaction == null)
                return;
            if (cTransaction.Connection == null)
                return;

            cTransaction.Commit();
        }

        public string ResolveQueryString(string query, Hashtable parameters)
        {
            // One pass over whole names, so "@a" never rewrites part of "@ab"; values become SQL
            // string literals.
            return Regex.Replace(query, @"@(\w+)", m => parameters.ContainsKey(m.Groups[1].Value) ?
                "'" + Convert.ToString(parameters[m.Groups[1].Value]).Replace("'", "''") + "'" : m.Value);
        }

        /// <summary>
        /// Each row becomes a collection of column name to value text. SQL NULL turns into an empty
        /// string, so NULL and '' cannot be told apart, and a repeated column name keeps the last
        /// value. No rows give an empty array.
        /// </summary>
        private NameValueCollection[] GetTable(SQLiteCommand cmd)
        {

            List<NameValueCollection> ret = new List<NameValueCollection>();

            using (SQLiteDataReader rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                {
                    NameValueCollection cdata = new NameValueCollection();
                    for (int i = 0; i < rdr.FieldCount; i++)
                    {
                        string fieldName = rdr.GetName(i);
                        cdata[fieldName] = rdr.GetValue(i).ToString();
                    }
                    ret.Add(cdata);
                }
            }

            return ret.ToArray();

        }


        public NameValueCollection[] GetTable(string selectQuery)
        {

            NameValueCollection[] ret = null;

            using (SQLiteCommand cmd = dbConnection.CreateCommand())
            {
                cmd.CommandText = selectQuery;
                ret = GetTable(cmd);
            }
            return ret;
        }


        public NameValueCollection[] GetTable(string selectQuery, Hashtable parameters)
        {
            NameValueCollection[] ret = null;

            using (SQLiteCommand cmd = dbConnection.CreateCommand())
            {
                cmd.CommandText = selectQuery;

                // Each key must be a string and names a parameter; e.g. "minnum" binds @minnum in
                // the query text.
                foreach (string k in parameters.Keys)
                {
                    cmd.Parameters.AddWithValue(k, parameters[k]);
                }

                ret = GetTable(cmd);
            }
            return ret;
        }


        /// <summary>
        /// The column list comes from the first row's keys and is used for every row: a later row
        /// missing a key inserts NULL there, and extra keys are ignored. An empty array changes
        /// nothing. Throws on the first row that does not insert exactly one row, leaving earlier
        /// rows inserted unless an enclosing transaction is rolled back.
        /// </summary>
        public void InsertRows(string table, NameValueCollection[] rowData)
        {
            SQLiteCommand command = null;
            int rowsUpdated = 0;

            if (rowData.Length == 0)
                return;

            bool first = true;
            List<string> valueKeys = new List<string>();
            string ins_valueNames = "";
            string ins_values = "";

            foreach (string valuekey in rowData[0])
            {
                valueKeys.Add(valuekey);
                ins_valueNames += (first ? "" : ", ") + valuekey;
                ins_values += (first ? "@" : ", @") + valuekey;
                first = false;
            }

            foreach (NameValueCollection rRow in rowData)
            {
                using (command = dbConnection.CreateCommand())
                {
                    command.CommandText = "insert into " + table + " (" + ins_valueNames + ") values (" + ins_values + ")";
                    foreach (string rKey in valueKeys)
                    {
                        command.Parameters.AddWithValue(rKey, rRow[rKey]);
                    }
                    rowsUpdated = command.ExecuteNonQuery();
                    if (rowsUpdated != 1)
                        throw new Exception("error while storing row");
                }
            }
        }

        public void InsertRowsInTransaction(string table, NameValueCollection[] rowData)
        {

            // This opens a second transaction on the shared connection, so it must not be called
            // while BeginTransaction's transaction is open. A failed insert rolls it back.
            using (SQLiteTransaction trans = dbConnection.BeginTransaction())
            {
                InsertRows(table, rowData);
                trans.Commit();
            }
        }
        /// <summary>
        /// Inserts a single row into the database
        /// </summary>
        /// <param name="table">Table name</param>
        /// <param name="rowData">Data in NameValueCollection Format</param>
        /// <returns>id of the record</returns>
        public int Insert(string table, NameValueCollection rowData)
        {
            SQLiteCommand command = null;
            int rowsUpdated = 0;


            using (command = dbConnection.CreateCommand())
            {
                List<string> valueKeys = new List<string>();
                List<string> valueKeysAt = new List<string>();

                // Column and parameter names both come from the collection's keys, e.g. {path,
                // size} gives "insert into t (path, size) values (@path, @size)".
                foreach (string valuekey in rowData.Keys)
                {
                    valueKeys.Add(valuekey);
                    valueKeysAt.Add("@"+valuekey);
                    command.Parameters.AddWithValue(valuekey, rowData[valuekey]);
                }
                command.CommandText = "insert into " + table + " (" + String.Join(", ", valueKeys.ToArray()) + ") values (" + String.Join(", ", valueKeysAt.ToArray()) + ")";

                rowsUpdated = command.ExecuteNonQuery();
                if (rowsUpdated != 1)
                    throw new Exception("error while storing row");

            }

            // get id of the record
            int id = 0;

            using (command = dbConnection.CreateCommand())
            {
                // last_insert_rowid is kept per connection, so it returns the row just inserted
                // through this connection; it is read as a 32-bit int.
                command.CommandText = "SELECT last_insert_rowid()";
                using (var reader = command.ExecuteReader())
                {
                    reader.Read();
                    id = reader.GetInt32(0);
                } 
            }

            return id;
        }



        public void ClearTable(string table)
        {
            SQLiteCommand command = null;
            int rowsUpdated = 0;

            using (command = dbConnection.CreateCommand())
            {
                // Removes every row but keeps the table.
                command.CommandText = "delete from " + table;
                rowsUpdated = command.ExecuteNonQuery();
            }




        }

    }


}
