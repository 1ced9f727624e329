/*
 * Merges the property schemas of all inputs and filters into one list of property name, type and
 * description, and writes it to the md_schema table. GetSchema resets its state, adds "id" first,
 * then each input's and each filter's schema in order, so the first declaration of a property name
 * wins and later duplicates are ignored. StoreSchema replaces the table's contents with that list.
 */
using System;
using System.Collections.Generic;
using Jalrivio.BackBone.Input;
using System.Collections.Specialized;
using Jalrivio.BackBone.Filters;

namespace Jalrivio.BackBone.Managers {
    /// <summary>
    /// Builds up total schema of environment
    /// and alows it to be exported into the database
    /// </summary>
    public class SchemaManager {

        List<IInput> inputs = new List<IInput>();
        List<IFilter> filters = new List<IFilter>();

        List<string> propNames = new List<string>();
        NameValueCollection propDescriptions = new NameValueCollection();
        NameValueCollection propTypes = new NameValueCollection();
        
        /// <summary>
        /// Splits each "type;description" value: "int;Size of the file in bytes" gives type "int"
        /// and description "Size of the file in bytes"; a value without a semicolon keeps type
        /// "string" and the whole text as description.
        /// </summary>
        private void AddProperty(NameValueCollection nvc) {

            // Enumerating a NameValueCollection yields its keys.
            foreach (string s in nvc) {

                if (propNames.Contains(s))                
                    continue;
                
                propNames.Add(s);

                string[] x = nvc[s].Split(new char[]{ ';' });
                
                string ptype = "string";
                string pdescr = nvc[s];

                if (x.Length > 1) {

                    // If the first part has spaces,
                    // assume it's a descriptor field
                    if(!x[0].Contains(" ")) {
                        ptype = x[0];
                        
                        pdescr = String.Join(";", x,1,x.Length-1);
                    }
                    
                    else
                        pdescr = nvc[s];
                }
                
                propDescriptions[s] = pdescr;
                propTypes[s] = ptype;
            }
        }

        /// <summary>
        /// Returns an entry in schema as NameValueCollection
        /// </summary>
        public List<NameValueCollection> GetSchema() {

            // Reset on every call, so repeated calls do not accumulate properties.
            propNames   = new List<string>();
            propTypes   = new NameValueCollection();
            propDescriptions = new NameValueCollection();

            // The id property is added first, so its declaration takes precedence over any input
            // or filter defining "id".
            NameValueCollection ident = new NameValueCollection(){    {"id", "int;Unique identifier of the object"}   };
            
            this.AddProperty(ident);

            foreach(IInput input in this.inputs) {                
                this.AddProperty(input.GetSchema());
            }

            foreach (IFilter filter in this.filters) {                
                this.AddProperty(filter.GetSchema());
            }

            List<NameValueCollection> result = new List<NameValueCollection>();

            NameValueCollection schentry = null;
            
            foreach (string s in this.propNames) {

                schentry = new NameValueCollection();

                schentry["propertyName"] = s;
                schentry["propertyType"] = propTypes[s];
                schentry["description"] = this.propDescriptions[s];

                result.Add(schentry);
            }
            
            return result;
        }

        public void StoreSchema(BackDBConnector connector) {

            // Cleared before inserting, so the table holds only the current schema.
            connector.ClearTable("md_schema");

            List<NameValueCollection> schema = this.GetSchema();

            connector.InsertRowsInTransaction("md_schema", schema.ToArray());

        }

        public SchemaManager(IEnumerable<IInput> inputs, IEnumerable<IFilter> filters) {
            this.inputs.AddRange(inputs);
            this.filters.AddRange(filters);
        }


    }
}
