using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using System.Reflection;
using Jalrivio.BackBone.Input;
using Jalrivio.BackBone.Filters;

namespace Jalrivio.BackBone.Managers
{
    /// <summary>
    /// Loads and saves the XML setup of data sources, inputs and filters, building each from its
    /// type name by reflection.
    /// </summary>
    public class ConfigurationManager
    {
        
        // path & filename of configuration file.
        public string configFileName = "";
        // datasources
        public List<DataSource> datasources = new List<DataSource>();
        // all datasource kinds
        public List<DataSource> allDataSourceKind = new List<DataSource>();
        // inputs
        public Dictionary<string, IInput> inputs = new Dictionary<string, IInput>();
        // filters
        public List<FilterEntry> filters = new List<FilterEntry>();
        // directory of AppData.
        public string AppDataDir = "../AppData/";
        // first run - no datasource in config file.
        public bool firstRun = false;

        /// <summary>
        /// Class constructor, initalize class with config xml file name.
        /// </summary>
        /// <param name="configFileName">Outside config XML file.</param>
        public ConfigurationManager(string configFileName)
        {
            // open config file
            this.configFileName = configFileName;
            XmlDocument config = new XmlDocument();
            // A null XmlResolver stops external entities and DTDs from being fetched while
            // loading.
            config.XmlResolver = null;
            config.Load(configFileName);

            // read datasources.
            XmlNodeList nodeList = config.SelectNodes("Config/DataSource");
            // A file with no DataSource elements marks first run, and the caller is expected to
            // auto-detect sources.
            if (nodeList.Count == 0)
            {
                firstRun = true;
            }
            else
            {
                DataSource ds = null;
                foreach (XmlNode ni in nodeList)
                {
                    // A missing "type" attribute throws a NullReferenceException, and an unknown
                    // type throws from InterfaceFactory.
                    string type = ni.Attributes["type"].Value;
                    // Each DataSource type needs a constructor taking an XmlNode; objects that are
                    // not DataSource are silently skipped.
                    ds = InterfaceFactory(type, new Object[] {ni}) as DataSource;
                    if (ds != null) datasources.Add(ds);
                }
            }
            // read AppData directory.
            XmlNode appData = config.SelectSingleNode("Config/AppData");
            if (appData != null)
            {
                if (appData.Attributes["directory"] != null)
                    AppDataDir = appData.Attributes["directory"].Value;
            }

            // read inputs.
            nodeList = config.SelectNodes("Config/Input");
            IInput input = null;
            foreach (XmlNode ni in nodeList)
            {
                string type = ni.Attributes["type"].Value;
                // Inputs need a parameterless constructor and are keyed by type name, so a
                // repeated Input type throws in Dictionary.Add.
                input = InterfaceFactory(type, new Object[] {}) as IInput;
                if (input != null) inputs.Add(type, input);
            }

            // read filters.
            nodeList = config.SelectNodes("Config/Filter");
            IFilter filter = null;
            foreach (XmlNode ni in nodeList)
            {
                string type = ni.Attributes["type"].Value;
                string selector = ni.Attributes["selector"].Value;
                string param = ni.Attributes["param"].Value;
                // Filters need a constructor taking one string, the "param" attribute; "selector"
                // and "param" must both be present.
                filter = InterfaceFactory(type, new Object[] { param }) as IFilter;
                if (filter != null) filters.Add(new FilterEntry(selector, filter, param));
            }
            // Kept as the list of source kinds offered to the user, filled regardless of what the
            // file contains.
            allDataSourceKind.Add(new FileSystemDataSource());
            
	    }

        /// <summary>
        /// Leaves all lists empty and configFileName blank, so Save() without a path would fail.
        /// </summary>
        public ConfigurationManager(){ }

        /// <summary>
        /// Auto detect datasources. Detected datasources are added to datasources list.
        /// </summary>
        public void AutoDetectDataSources()
        {
            // Replaces any sources read from the file with the union of what each input detects.
            datasources.Clear();
            foreach (IInput ip in inputs.Values)
            {
                datasources.AddRange(ip.AutoConfiguration());
            }
        }

        /// <summary>
        /// Generic interface factory method. Used to create Driver/DataSource/Filter instances.
        /// </summary>
        /// <param name="type">Class full name.</param>
        /// <param name="parameters">Additional parameters to pass to the constructor.</param>
        /// <returns></returns>
        private object InterfaceFactory(string type, object[] parameters)
        {
            // Type.GetType without an assembly-qualified name searches only the calling assembly
            // and mscorlib.
            Type t = Type.GetType(type, false);
            if (t == null)
            {
                throw new Exception("Type \"" + type + "\" not found within loaded assemblies.");
            }
            Type[] types = new Type[parameters.Length];
            // Constructor lookup uses the argument's exact runtime types, so a null parameter
            // throws here.
            for (int i = 0; i < parameters.Length; i++) types[i] = parameters[i].GetType();
            // GetConstructor returns null when no constructor matches, and Invoke on it then
            // throws a NullReferenceException.
            object obj = t.GetConstructor(types).Invoke(parameters);
            return obj;
        }

        /// <summary>
        /// Save configuration to file.
        /// </summary>
        /// <param name="configFile"></param>
        public void Save(string configFile)
        {
            StringBuilder sb = new StringBuilder();
            // Written as a string; AppDataDir, selectors and filter parameters are XML-escaped.
            sb.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            sb.AppendLine("<Config>");

            // Write AppData info.
            sb.AppendLine("\t<AppData directory=\"" + System.Security.SecurityElement.Escape(AppDataDir) + "\" />");

            // Write datasources.
            foreach (DataSource ds in datasources)
            {
                sb.AppendLine("\t" + ds.ToXMLNode());
            }
            foreach (IInput ip in inputs.Values)
            {
                // Every input is written as enabled; the loader does not read that attribute.
                sb.AppendLine("\t<Input type=\"" + ip.GetType().FullName + "\" enabled=\"True\" />");
            }

            // Write filters.
            string filter;
            foreach (FilterEntry fe in filters)
            {
                filter = "\t<Filter type=\"" + fe.Filter.GetType().FullName + "\" ";
                filter += " selector=\"" + System.Security.SecurityElement.Escape(fe.GetSelectionString()) + "\" param=\"" + System.Security.SecurityElement.Escape(fe.FilterParam) + "\" ";
                filter += " enabled=\"True\" />";
                sb.AppendLine(filter);
            }
			

            sb.AppendLine("</Config>");

            // Overwrites the target file entirely.
            File.WriteAllText(configFile, sb.ToString());
        }
        
        /// <summary>
        /// Save configuration to file, overwriting last config file.
        /// </summary>
        public void Save()
        {
            Save(configFileName);
        }        
    }
}
