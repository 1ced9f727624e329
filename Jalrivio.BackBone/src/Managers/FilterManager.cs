/*
 * Chooses which filters apply to an object. Each FilterEntry parses a selection string into
 * property/value conditions. An object fits an entry when every condition's property is present
 * and holds one of the listed values. FilterManager returns the filters of all fitting entries in
 * registration order.
 */
using System;
using System.Collections.Generic;
using Jalrivio.BackBone.Filters;
using System.Collections.Specialized;

namespace Jalrivio.BackBone.Managers {
	public class FilterEntry {
		public IFilter Filter = null;
		private ObjectQueryLanguageInterpreter.Filter[] ObjectFilters = null;
		public string FilterParam = "";
		public FilterEntry(string selection, IFilter filter, string param) {
			string errstr = "";
			// The interpreter is built with null and used here only to parse the selection; the
			// error string is discarded.
			ObjectFilters = new ObjectQueryLanguageInterpreter(null).ResolveFilters(selection, out errstr);
			Filter = filter;
			FilterParam = param;
		}

		public bool IsFit(NameValueCollection objectInfo) {
			// An entry with no conditions fits every object.
			foreach(ObjectQueryLanguageInterpreter.Filter filter in ObjectFilters) {
				if(objectInfo[filter.property] == null)
					return false;
				if(!filter.values.Contains(objectInfo[filter.property]))
					return false;
			}
			return true;
		}

		public string GetSelectionString() {
			List<string> filters = new List<string>();
			foreach(ObjectQueryLanguageInterpreter.Filter filter in ObjectFilters) {
				filters.Add(filter.ToString());
			}
			// Rebuilds the selection by joining each condition's ToString with ";".
			return String.Join(";", filters.ToArray());
		}


	}


	public class FilterManager {
		private List<FilterEntry> filters = new List<FilterEntry>();


		public FilterManager(FilterEntry[] entries) {
			filters.AddRange(entries);
		}

		/// <summary>
		/// A filter registered in several fitting entries appears once per entry.
		/// </summary>
		public IFilter[] GetObjectFilter(NameValueCollection objectInfo) {
			List<IFilter> fits = new List<IFilter>();
			foreach(FilterEntry fe in filters) {
				if(fe.IsFit(objectInfo))
					fits.Add(fe.Filter);
			}
			return fits.ToArray();
		}
	}
}
