/*
 * Persists each module's state as rows of the mv_internalState table through DBConnector. Modules
 * register a callback under their type's full name; Save calls every callback, flattens each
 * returned record into one row per property numbered by entrynum, adds a global lastupdate row,
 * and replaces the whole table. The constructors read rows back, for all modules or one, and
 * ResolveState regroups them by module and entrynum into records served by GetInternalState. Close
 * saves before the connection closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Jalrivio.BackBone.Utils;

namespace Jalrivio.BackBone.Managers {
    public class InternalStateManager : DBConnector  {       

        /// <summary>
        /// Callback that module registers to,
        /// returns internal state of the module
        /// </summary>
        public delegate NameValueCollection[] InternalStatePreserver();

        /// <summary>
        /// Keyed by the module type's full name; registering the same type twice makes
        /// Dictionary.Add throw.
        /// </summary>
        Dictionary<string, InternalStatePreserver> moduleCallback = new Dictionary<string,InternalStatePreserver>();

        /// <summary>
        /// Holds the state loaded at construction until Save replaces it with fresh callback
        /// results.
        /// </summary>
        Dictionary<string, NameValueCollection[]> moduleState = new Dictionary<string, NameValueCollection[]>();        

        string[] dbSchema = {"CREATE TABLE 'mv_internalState' ( 'id' INTEGER PRIMARY KEY NOT NULL, 'module' TEXT NOT NULL, 'entrynum' INT NOT NULL, 'property' TEXT NOT NULL, 'value' TEXT NOT NULL);",
                            "CREATE INDEX 'idx_module' on mv_internalState (module ASC);"
                            };
        /// <summary>
        /// Two statements: the table, with one row per property of a record, and an index on
        /// module.
        /// </summary>
        internal override string[] GetSchema() {
            return this.dbSchema;
        }        

        public void Save() {

            // Clearing first means loaded modules that never registered a callback are not written
            // back, since the table is cleared below as well.
            this.moduleState.Clear();

            foreach (string module in this.moduleCallback.Keys) {
                this.moduleState[module] = this.moduleCallback[module]();
            }
          
            /*
             * Serialize hash into entries
             * Note that since hashtables cannot
             * be serialized via ordinary queries,
             * they are saved module, and num storage
             * they can be reconstructed using split
             * functions
             */

            int entrynum = 1;

            // entrynum runs across all modules without resetting: module A with two records gets 1
            // and 2, module B's record gets 3; a record with no keys uses up a number but writes
            // no row.
            List<NameValueCollection> insrows = new List<NameValueCollection>();

            NameValueCollection insrow = null;

            foreach (string module in this.moduleState.Keys) {

                foreach (NameValueCollection nvc in this.moduleState[module]) {

                    foreach (string prop in nvc.Keys) {

                        insrow = new NameValueCollection();

                        insrow["module"] = module;
                        insrow["entrynum"] = entrynum.ToString();
                        insrow["property"] = prop;
                        insrow["value"] = nvc[prop];

                        insrows.Add(insrow);

                    }

                    entrynum++;
                }
            }

            // Time of the last update, in seconds
            // since 1970
            insrow = new NameValueCollection();

            // The global row is read back by ResolveState like any module, under the name
            // "global".
            insrow["module"] = "global";
            insrow["entrynum"] = "1";
            insrow["property"] = "lastupdate";

            // Local time since 1970, cut to whole seconds by the int cast.
            var sinceEpoch = (DateTime.Now - new DateTime(1970, 1, 1, 0,0,0));
            var seconds = ((int)(sinceEpoch.TotalSeconds)).ToString();

            insrow["value"] = seconds;

            insrows.Add(insrow);
            // The table is emptied before the insert, so it holds exactly the rows built here.
            this.ClearTable("mv_internalState");
            this.InsertRowsInTransaction("mv_internalState", insrows.ToArray());
        }

        /// <summary>
        /// Save data upon close
        /// </summary>
        public override void Close() {

            this.Save();
            base.Close();

        }

        public void RegisterInternalStatePreserve(object module, InternalStatePreserver preservefunc) {

            // GetInternalState must later be asked with this same full type name for the module to
            // find its saved state.
            string mname = module.GetType().FullName;         

            this.moduleCallback.Add(mname, preservefunc);

        }       

        /// <summary>
        /// Queries database for internal state, rests
        /// are reconstructed in constructor
        /// </summary>
        public InternalStateManager(string filename) : base(filename) {

            // Loads every module's rows.
            NameValueCollection[] resTable = this.GetTable("select * from mv_internalState");
            
            this.ResolveState(resTable);

        }

        public InternalStateManager(string filename, string module) : base(filename) {

            // Only the named module's rows are loaded, passed as the @module parameter.
            Hashtable parms = new Hashtable();
            parms["module"] = module;

            NameValueCollection[] resTable = this.GetTable(
                    "select * from mv_internalState where module = @module"
                , parms);          

            this.ResolveState(resTable);

        }

        public NameValueCollection[] GetInternalState(string module) {

            // An unknown module gives an empty array, never null.
            if(!this.moduleState.ContainsKey(module))            {            
            
                return new NameValueCollection[0];
            }            

            return this.moduleState[module];           
        }

        private void ResolveState(NameValueCollection[] resTable) {

            // Rows are grouped by module and then entrynum, each row setting one property: rows
            // (M, 3, a, x) and (M, 3, b, y) become one record {a=x, b=y} for module M; a
            // non-numeric entrynum makes int.Parse throw.
            this.moduleState = new Dictionary<string, NameValueCollection[]>();

            /*
             * Reconstruct the original format
             */

            Dictionary<string, Dictionary<int, NameValueCollection>> osbuffer =
                new Dictionary<string, Dictionary<int, NameValueCollection>>();           

            foreach (NameValueCollection row in resTable) {

                if (!osbuffer.ContainsKey(row["module"]))
                    osbuffer[row["module"]] = new Dictionary<int, NameValueCollection>();

                int entrynum = int.Parse(row["entrynum"]);

                if (!osbuffer[row["module"]].ContainsKey(entrynum))
                    osbuffer[row["module"]].Add(entrynum, new NameValueCollection());

                osbuffer[row["module"]][entrynum][row["property"]] = row["value"];

            }

            List<NameValueCollection> nvclist;

            foreach (string module in osbuffer.Keys) {

                nvclist = new List<NameValueCollection>();
                nvclist.AddRange(osbuffer[module].Values);

                this.moduleState[module] = nvclist.ToArray();

            }

            
        }


    }
}
