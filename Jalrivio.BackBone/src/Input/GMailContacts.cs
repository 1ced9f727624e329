/*
 * Fetches the contact list of an account in two requests. ClientLogin posts the credentials to the
 * configured login address and returns the Auth token from the plain-text reply. GetContacts sends
 * that token in an Authorization header to the contacts feed and reduces each Atom entry to a
 * record with name and email.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Net;
using System.Reflection;

namespace Jalrivio.BackBone.Input {
    public class GMailContacts {

        // The service addresses come from the settings GMailAuthURL and GMailContactsFeedURL of
        // the running program's .config.
        string authURL = System.Configuration.ConfigurationManager.AppSettings["GMailAuthURL"] ?? "https://www.google.com/accounts/ClientLogin";
        string cfeedURL = System.Configuration.ConfigurationManager.AppSettings["GMailContactsFeedURL"] ?? "https://www.google.com/m8/feeds/contacts/default/full";

        /// <summary>
        /// Builds "Product-Company-Version" from the assembly's attributes, using "Unknown" for
        /// each missing part, e.g. a product and file version but no company gives
        /// "Product-Unknown-Version".
        /// </summary>
        string GetAppIdentifier() {

            object[] assattrs = Assembly.GetExecutingAssembly().GetCustomAttributes(false);

            string[] appid = new string[]{"Unknown","-","Unknown","-","Unknown"};

            foreach (object attr in assattrs) {

                if (attr is AssemblyProductAttribute) {
                    var p = (AssemblyProductAttribute)attr;
                    appid[0] = p.Product;
                }
                else if (attr is AssemblyCompanyAttribute) {
                    var p = (AssemblyCompanyAttribute)attr;
                    appid[2] = p.Company;
                }
                else if (attr is AssemblyFileVersionAttribute) {
                    var p = (AssemblyFileVersionAttribute)attr;
                    appid[4] = p.Version;
                }
            }


            return String.Concat(appid);
        }

        string ClientLogin(string email, string password) {

            WebClient wc = new WebClient();

            NameValueCollection nvc = new NameValueCollection();
            nvc["accountType"] = "HOSTED_OR_GOOGLE";
            nvc["Email"] = email;
            nvc["Passwd"] = password;
            nvc["service"] = "cp";
            nvc["source"] = this.GetAppIdentifier();

            byte[] response = wc.UploadValues(authURL, "POST", nvc);

            string resstr = Encoding.ASCII.GetString(response);

            // Split with an empty separator array splits on whitespace, so each "Key=value" line
            // of the reply becomes one part.
            string[] parts = resstr.Split(new char[] { });

            foreach (string s in parts) {

                var kvals = s.Split(new string[] { "=" }, StringSplitOptions.None);

                // kvals[1] is the text between the first and second "=" of the line.
                if (kvals[0] == "Auth") {                    
                    return kvals[1];
                }
            }

            // Null when the reply has no Auth line; GetContacts turns that into an exception.
            return null;
        }

        public NameValueCollection[] GetContacts(string email, string password) {

            string auth = ClientLogin(email,password);              

            if (auth == null)
                throw new Exception("Invalid login");

            WebClient wc = new WebClient();

            wc.Headers.Add("Authorization: GoogleLogin auth=" + auth);
            
            string result = wc.DownloadString(cfeedURL);           

            // One collection per feed entry: its title as name and its e-mail address.
            XmlDocument feed = new XmlDocument();
            // With no resolver, loading the feed fetches no external DTDs or entities.
            feed.XmlResolver = null;
            feed.LoadXml(result);
            XmlNamespaceManager ns = new XmlNamespaceManager(feed.NameTable);
            ns.AddNamespace("atom", "http://www.w3.org/2005/Atom");
            ns.AddNamespace("gd", "http://schemas.google.com/g/2005");

            List<NameValueCollection> contacts = new List<NameValueCollection>();
            foreach (XmlNode entry in feed.SelectNodes("/atom:feed/atom:entry", ns)) {
                XmlNode name = entry.SelectSingleNode("atom:title", ns);
                XmlNode address = entry.SelectSingleNode("gd:email/@address", ns);
                NameValueCollection contact = new NameValueCollection();
                // A missing title or address gives an empty string instead of a null value.
                contact["name"] = (name == null ? "" : name.InnerText);
                contact["email"] = (address == null ? "" : address.Value);
                contacts.Add(contact);
            }
            return contacts.ToArray();
        }
    }

}
