/*
 * Loads the client's XML settings file and writes it back with Save. Each Visualizer element
 * becomes an instance created by reflection, and each Option element becomes a name/value pair.
 * The constructor first works out the executable, binaries and data roots, because the settings
 * file is resolved under the data root and callers read these paths as public fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Jalrivio.PlatformUtils;
using Jalrivio.VisualizerFrame.Visualizers;

namespace Jalrivio.VisualizerFrame.Managers
{
    public class ClientConfigurationManager
    {
        /// <summary>
        /// Option values are strings; reading a name that is absent gives null.
        /// </summary>
        public NameValueCollection clientOptions = new NameValueCollection();
        /// <summary>
        /// Kept in the order of the Visualizer elements and saved back in that order.
        /// </summary>
        public List<IVisualizer> visualizers = new List<IVisualizer>();

        private string configFile = null;
        public string AppExecutable = null;
        public string AppBinariesRoot = null;
        public string AppDataRoot = null;

        public ClientConfigurationManager(string conf)
        {
            this.AppExecutable = Assembly.GetExecutingAssembly().Location;
            // Takes the parent folder twice: for an executable at /opt/app/bin/App.exe the
            // binaries folder is /opt/app/bin and AppBinariesRoot is /opt/app.
            string AppBinariesDir = this.AppExecutable.Substring(0, this.AppExecutable.LastIndexOf(Path.DirectorySeparatorChar));
            this.AppBinariesRoot = AppBinariesDir.Substring(0, AppBinariesDir.LastIndexOf(Path.DirectorySeparatorChar));
            // With a debugger attached, the data root is the binaries root; otherwise it is the
            // platform's data directory.
            this.AppDataRoot = (Debugger.IsAttached) ? this.AppBinariesRoot : PlatformDispatcher.GetUtils().GetDataDirectory();
            this.configFile = Path.Combine(this.AppDataRoot, conf);
            this.ReadConfiguration();
        }

        private IVisualizer VisualizerFactory(string type, object[] parameters)
        {

            // With throwOnError false, an unknown name gives null, which is turned into the
            // explicit exception below.
            Type t = Type.GetType(type, false);
            if (t == null)
            {
                throw new Exception("Visualizer \"" + type + "\" not found within loaded assemblies.");
            }
            Type[] paramtypes = new Type[parameters.Length];
            // The constructor is matched on the arguments' runtime types; ReadConfiguration passes
            // none, so the parameterless constructor is used.
            for (int i = 0; i < parameters.Length; i++) paramtypes[i] = parameters[i].GetType();
            // The as cast yields null for a type that is not an IVisualizer, and ReadConfiguration
            // then skips it.
            IVisualizer target = t.GetConstructor(paramtypes).Invoke(parameters) as IVisualizer;
            return target;

        }

        private void ReadConfiguration()
        {
            XmlDocument XmlDoc = new XmlDocument();
            XmlDoc.Load(this.configFile);
            XmlNodeList xmlNodes = XmlDoc.SelectNodes("ClientConfig/Visualizer");
            string vType = "";
            foreach (object o in xmlNodes)
            {
                XmlNode node = (XmlNode)o;
                vType = node.Attributes["type"].Value;
                IVisualizer v = VisualizerFactory(vType, new object[] { });
                if (v != null) this.visualizers.Add(v);

            }

            xmlNodes = XmlDoc.SelectNodes("ClientConfig/Options/Option");
            foreach (object o in xmlNodes)
            {
                XmlNode node = (XmlNode)o;
                string pa = node.Attributes["name"].Value;
                string pv = node.Attributes["value"].Value;
                // Assigning through the indexer replaces the value, so a repeated name keeps its
                // last value.
                this.clientOptions[pa] = pv;
            }
        }

        /// <summary>
        /// Writes the whole file anew from memory; names and values are XML-escaped.
        /// </summary>
        public void Save()
        {
            StringBuilder xmlbuilder = new StringBuilder();
            xmlbuilder.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            xmlbuilder.AppendLine("<ClientConfig>");
            foreach (IVisualizer v in this.visualizers)
            {
                // Only the type's full name is written, which is what ReadConfiguration later
                // hands back to the factory.
                xmlbuilder.AppendLine("\t<Visualizer type=\"" + v.GetType().FullName + "\" />");
            }
            xmlbuilder.AppendLine("\t<Options>");
            foreach (string o in this.clientOptions.Keys)
            {
                xmlbuilder.AppendLine("\t\t<Option name=\"" + System.Security.SecurityElement.Escape(o) + "\" value=\"" + System.Security.SecurityElement.Escape(this.clientOptions[o]) + "\" />");
            }
            xmlbuilder.AppendLine("\t</Options>");
            xmlbuilder.AppendLine("</ClientConfig>");
            System.IO.File.WriteAllText(this.configFile, xmlbuilder.ToString());
        }
    }
}
