/*
 * Turns OQL text into parameterized SQL over md_objects and runs it through BackDBConnector.
 * ResolveFilters splits the tokens into property-operator-value filters, with values or'ed by "|"
 * and filters separated by ";", plus free-text words left over. CreateQueryString ANDs the filters
 * and ORs each filter's values. For free text it joins the search index, matches token prefixes
 * and orders by summed weight. Query appends an optional limit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Jalrivio.BackBone.Utils;
using System.Collections.Specialized;
using Jalrivio.BackBone.Search;

namespace Jalrivio.BackBone {

    /// <summary>
    /// Responsible for parsing the Object Query
    /// Language (OQL) and applying filters
    /// </summary>
    public class ObjectQueryLanguageInterpreter {              

        BackDBConnector backdbConnector = null;      

        public class Filter {
            public string property;
            public string operation;
            public List<string> values = new List<string>();

            public override string ToString() {
                // Values are joined with "|", so property "ext", operation "=" and values txt and
                // doc give "ext=txt|doc".
                return this.property + this.operation + String.Join("|", this.values.ToArray());
            }
        }

        /// <summary>
        /// Translates OQL into friendlier format
        /// </summary>
        public Filter[] ResolveFilters(string q, out string searchQuery) {

            List<Filter> filters = new List<Filter>();

            // assume tokens are already processed by filters
            List<string> tokens = new List<string>(Utils.TextProcessor.Tokenize(q));

            // Each filter's second token must be one of these operators.
            List<string> validOps = new List<string>(
                    new string[]{"=","%","<",">"});                        

            searchQuery = "";

            // remove all seperators if found on
            // first position
            while (tokens.Count > 0) {

                // For tokens [a, =, b, |, c, ;, word] the loop yields one filter a = b|c and
                // searchQuery "word"; separators at the front are skipped.
                if (tokens[0] == ";") {
                    tokens.RemoveAt(0);
                    continue;
                }

                if (tokens.Count == 1) {
                    // A single remaining token becomes free text.
                    searchQuery += (searchQuery == "" ? "" : " ") + tokens[0];
                    break;
                }

                string op = tokens[1];

                // leftover unmatched search terms
                if (op == ";") {
                    // A token followed directly by ";" is free text; both are removed.
                    searchQuery += (searchQuery == "" ? "" : " ") + tokens[0];
                    tokens.RemoveRange(0,2);
                    continue;
                }

                if (!validOps.Contains(op))
                    throw new Exception("Invalid operator: \"" + op + "\" in \"" + q + "\"");

                if (tokens.Count < 3)
                    throw new Exception("No value for property \"" + tokens[0] + "\" ");

                // (or'ed) values should be seperated by | in queries
                List<string> value = new List<string>();

                value.Add(tokens[2]);
                
                // i points just past the first value; each "|" must be followed by another value,
                // which is added.
                int i = 3;
                while (true) {

                    if (i >= tokens.Count)
                        break;

                    if (tokens[i] != "|")
                        break;

                    i++;

                    if (i >= tokens.Count)
                        throw new Exception("No value after \"or\" operator in \"" + q + "\"");

                    value.Add(tokens[i]);
                    i++;
                }
                                
                Filter filter = new Filter() { property = tokens[0], operation = tokens[1], values = value };
                filters.Add(filter);

                // Removes the property, operator and all consumed values, then one following
                // separator if present.
                tokens.RemoveRange(0, i);

                if (tokens.Count > 0) {
                    if (tokens[0] == ";")
                        tokens.RemoveAt(0);
                }

            }
            return filters.ToArray();
        }

        /// <summary>
        /// Checks that a property name can be used
        /// as a column name
        /// </summary>
        private static bool IsValidProperty(string property) {

            // Allows only letters, digits, "_" and ".", because the property name is put into the
            // SQL text directly while values are passed as parameters; "md_objects.id" passes, "a
            // b" fails.
            if (String.IsNullOrEmpty(property))
                return false;

            foreach (char c in property)
                if (!Char.IsLetterOrDigit(c) && c != '_' && c != '.')
                    return false;

            return true;
        }

        /// <summary>
        /// Converts OQL to SQL
        /// </summary>
        public string CreateQueryString(string q, out Hashtable qfilter) {            

            bool usedWhere = false;

            string searchQuery = "";

            // returns filters, and search query (unmatched tokens which wasn't
            // a filter)
            Filter[] filters = this.ResolveFilters(q, out searchQuery);
            qfilter = new Hashtable();

            // One counter across all filters and search tokens keeps the parameter names val0,
            // val1 and so on unique.
            int qnumber = 0;

            // Create the SQL query using ResolvedFilters; only the object's columns are selected,
            // so the search index's own id does not replace the object's.
            StringBuilder query = new StringBuilder("select md_objects.* from md_objects ");
                       
            if (searchQuery != "") {
                // The search index is joined only when there is free text.
                query.Append("join md_searchindex on md_searchindex.objectID = md_objects.id ");
            }

            if (filters.Length > 0) {

                query.Append(" where ");
                usedWhere = true;

                List<string> andedFilters = new List<string>();

                foreach (Filter filter in filters) {

                    if (!IsValidProperty(filter.property))
                        throw new Exception("Invalid property: \"" + filter.property + "\" in \"" + q + "\"");

                    List<string> orParams = new List<string>();

                    foreach (string val in filter.values) {

                        string opString = filter.operation;
                        string matString = val;

                        if (filter.operation == "%") {
                            // "%" means LIKE; a value is wrapped in "%" unless it already starts
                            // or ends with one, so "rep" becomes "%rep%" while "rep%" stays as
                            // given.
                            opString = "like";                            
                        
                            matString = ((val.StartsWith("%") || val.EndsWith("%")) ? val : "%" + val + "%");
                        }

                        orParams.Add(filter.property + " " + opString + " @val" + qnumber.ToString());
                        qfilter["val" + qnumber.ToString()] = matString;
                        qnumber++;
                    }

                    // Filters ext=txt|doc and size>100 give "(ext = @val0 or ext = @val1) and
                    // (size > @val2)".
                    andedFilters.Add("(" + String.Join(" or ", orParams.ToArray()) + ")");
                }

                query.Append(String.Join(" and ", andedFilters.ToArray()));

            }

            if (searchQuery != "") {

                if (!usedWhere)
                    query.Append(" where ");
                else
                    query.Append(" and ");

                // This tokenizer is the one from the Search namespace, not the Utils tokenizer
                // used in ResolveFilters.
                var tokens =  Search.TextProcessor.Tokenize(searchQuery);

                List<string> orParams = new List<string>();

                foreach (string token in tokens) {

                    orParams.Add("( md_searchindex.token like @val" + qnumber.ToString() + ")");                    

                    // Each search token matches as a prefix: "rep" becomes "rep%".
                    qfilter["val" + qnumber.ToString()] = token + "%";
                    qnumber++;
                }

                query.Append("(" + String.Join(" or ", orParams.ToArray()) + ")");
                // Grouping collapses each object's several matching index rows into one, and
                // results are ordered by the sum of iweight, ascending.
                query.Append(" group by md_objects.id order by sum(iweight)");
            }                            

            return query.ToString();                   

        }


        public ObjectQueryLanguageInterpreter(BackDBConnector connector) {

            this.backdbConnector = connector;
        }

        /// <summary>
        /// Executes search command, and
        /// returns result
        /// </summary>
        public NameValueCollection[] Query(string q, int minLimit, int maxObject) {

            Hashtable ht = null;
            string query = this.CreateQueryString(q, out ht);

            // The limit is added only when either number is nonzero, as "limit offset, count":
            // Query(q, 20) appends "limit 0, 20", and Query(q) adds none.
            if (minLimit != 0 || maxObject != 0)
                query += " limit " + minLimit + ", " + maxObject;

            return this.backdbConnector.GetTable(query, ht);
        }        

        public NameValueCollection[] Query(string q, int maxObject) {
            return this.Query(q, 0, maxObject);
        }

        public NameValueCollection[] Query(string q) {

            return this.Query(q, 0, 0);
        }




    }   

    
}
