/*
 * Checks for and fetches product updates. GetCurrentVersion describes the running program from its
 * assembly version and the OS version string. GetLatestVersionInfo wraps that description and the
 * client session ID in an XML UpdateRequest, passes it to ProductRequest as an Update request, and
 * reads the XML reply into a new ApplicationVersion. The reply also supplies the session ID that
 * the next request sends. GetPackage then downloads the bytes at the Location from that reply. Any
 * exception in either step ends in a null return rather than being thrown.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Net;
using System.IO;

namespace Jalrivio.ProductServices
{
    public delegate void NextPage();
    public delegate void UpdateFailure(string error, string title);

    namespace WebServices
    {
        /// <summary>
        /// Handles retreiving files via the internet
        /// </summary>
        public class VersionControl
        {
            /// <summary>
            /// Static method to create a new ApplicationVersion with the current values set
            /// </summary>
            public static ApplicationVersion GetCurrentVersion(string Branch, Assembly mainAssembly)
            {
                // Name, Location and the registration fields are left null, so ToTicket for this
                // object sends no RegEmail or RegCode.
                OperatingSystem os = Environment.OSVersion;

                ApplicationVersion latest = new ApplicationVersion();
                latest.Branch = Branch;
                latest.Version = mainAssembly.GetName().Version;
                latest.OS = os.VersionString;

                return latest;
            }

            /// <summary>
            /// Creates a new VersionControl object with the provided client ID
            /// </summary>
            public VersionControl(string clientSID)
            {
                ClientSID = clientSID;
            }

            /// <summary>
            /// Checks the message board for the latest version
            /// </summary>
            /// <returns>The version of the latest update or null on error</returns>
            public ApplicationVersion GetLatestVersionInfo(ApplicationVersion currentVersion)
            {
                ApplicationVersion latest = null;

                try
                {
                    StringBuilder data = new StringBuilder();

                    //Write header
                    data.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                    data.AppendLine("<UpdateRequest>");
                    // The first call sends the ID given to the constructor, and later calls send
                    // the one stored from the previous reply.
                    data.AppendLine("<ClientSessionID>" + ClientSID + "</ClientSessionID>");

                    //Write version
                    data.Append(currentVersion.ToTicket());

                    data.AppendLine("</UpdateRequest>");

                    //Send request
                    string xmlResponse = new ProductRequest(RequestType.Update).GetResponse(data.ToString());

                    //Read response
                    latest = new ApplicationVersion();
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    // With no resolver, external resources such as DTDs that the reply refers to
                    // are not fetched while loading.
                    doc.XmlResolver = null;
                    doc.Load(new StringReader(xmlResponse));
                    // A missing node makes SelectSingleNode return null, and the
                    // NullReferenceException is caught below as a null result. A bad version
                    // string fails the same way. The session ID is stored before the other fields
                    // are read.
                    ClientSID = doc.SelectSingleNode("UpdateResponse/ClientSessionID").InnerText;
                    latest.Name = doc.SelectSingleNode("UpdateResponse/AppName").InnerText;
                    latest.Branch = doc.SelectSingleNode("UpdateResponse/AppBranch").InnerText;
                    latest.OS = doc.SelectSingleNode("UpdateResponse/AppOperatingSystem").InnerText;
                    latest.Version = new Version(doc.SelectSingleNode("UpdateResponse/AppCurrentVersion").InnerText);
                    latest.Location = doc.SelectSingleNode("UpdateResponse/UpdaterLocation").InnerText;
					string reg = doc.SelectSingleNode("UpdateResponse/Registered").InnerText;
					// Only the exact lowercase text "true" marks the version registered; "True" or
					// "1" gives false.
					if (reg == "true") latest.isRegistered = true; else latest.isRegistered = false;
				}
				catch (Exception)
				{
					return null;
				}

				return latest;
			}

			/// <summary>
			/// Downloads a product package from the given URL
			/// </summary>
			/// <param name="package">The version whose location the package is retreived from</param>
            /// <returns>The file data or null on failure</returns>
            public byte[] GetPackage(ApplicationVersion package)
			{
				byte[] data = null;
				WebResponse response = null;

				try
				{
					WebRequest request = WebRequest.Create(package.Location);
					response = request.GetResponse();
					// A negative ContentLength means the length is unknown, so the buffer starts
					// empty and the branch below replaces it.
					data = new byte[Math.Max(response.ContentLength, 0)];
					using (Stream stream = response.GetResponseStream())
					{
						// A reply that declares no length is read to its end.
						if (response.ContentLength < 0)
						{
							MemoryStream whole = new MemoryStream();
							stream.CopyTo(whole);
							data = whole.ToArray();
						}
						// When the length is unknown, left starts negative and this loop is
						// skipped. For a 1000-byte reply read as 400 then 600 bytes, left goes
						// 1000, 600, 0. A stream that ends early returns null, not a partial file.
						for (int pos = 0, left = (int)response.ContentLength; left > 0; )
						{
							int read = stream.Read(data, pos, left);
							if (read <= 0)
							{
								response.Close();
								return null;
							}
							left -= read;
							pos += read;
						}
					}
					response.Close();
				}
				catch (Exception)
				{
					if (response != null) response.Close();
					return null;
				}

				return data;
			}

			/// <summary>
			/// Starts empty and is overwritten by each reply that parses up to the session ID.
			/// </summary>
			public string ClientSID = "";
		};
	
        public class ApplicationVersion
        {
			public string ToTicket()
            {
                StringBuilder ticket = new StringBuilder();

				ticket.AppendLine("<ClientBranch>" + Branch + "</ClientBranch>");
				ticket.AppendLine("<ClientVersion>" + Version + "</ClientVersion>");
                ticket.AppendLine("<ClientOperatingSystem>" + OS + "</ClientOperatingSystem>");
                // The registration code is sent only alongside an email, even if regcode is null.
                if (regemail != null)
                {
                    ticket.AppendLine("<RegEmail>" + regemail + "</RegEmail>");
                    ticket.AppendLine("<RegCode>" + regcode + "</RegCode>");
                }

                return ticket.ToString();
            }
            public bool IsNewer(ApplicationVersion oldVersion)
            {
                if (Version.Major > oldVersion.Version.Major)
                {
                    return true;
                }
                else if (Version.Major < oldVersion.Version.Major)
                {
                    return false;
                }
                // For example, 2.4.0 against 2.3.9 is newer on the minor number, while 2.2.9
                // against 2.3.0 falls through to false.
                if (Version.Minor > oldVersion.Version.Minor)
                    return true;
                // With the same major and minor, the build and then the revision decide.
                return Version.Minor == oldVersion.Version.Minor && Version > oldVersion.Version;
            }

            public string Name = null;
            public string Branch = null;
            public Version Version = null;
            public string OS = null;
            public string regemail = null;
            public string regcode = null;
            public bool isRegistered = false;
            public string Location = null;
            public string LocalLocation = null;
        };

    }
}
