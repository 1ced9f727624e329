// Stand-in for the vendor's product server (updates, registration state, error reports), which
// cannot be had here: a small HTTP server on loopback for Jalrivio.ProductServices.
//   POST /update       an UpdateRequest gets an UpdateResponse: the client's session id (a new one
//                      when it sent none), the app name, the client's branch and OS, the newest
//                      version this server was started with and the address of its package.
//                      Registered is always "false": the licence check stays in force.
//   GET  /package/NAME the package file this server was started with, sent chunked.
//   POST /errorreport, /feedback  the report is appended to the reports file.
//   mono ProductServerStandIn.exe <port> <newest version> <package file> <reports file>
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace Jalrivio.Stubs
{
    public class ProductServerStandIn
    {
        private HttpListener listener = new HttpListener();
        private string baseAddress, newestVersion, packageFile, reportsFile;

        public ProductServerStandIn(int port, string newestVersion, string packageFile, string reportsFile)
        {
            this.baseAddress = "http://127.0.0.1:" + port + "/";
            this.newestVersion = newestVersion;
            this.packageFile = packageFile;
            this.reportsFile = reportsFile;
            listener.Prefixes.Add(baseAddress);
        }

        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    byte[] reply = Answer(context.Request, context.Response);
                    if (!context.Response.SendChunked)
                        context.Response.ContentLength64 = reply.Length;
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 400;
                }
                context.Response.Close();
            }
        }

        private byte[] Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            if (path == "/update")
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(body);
                string session = doc.SelectSingleNode("UpdateRequest/ClientSessionID").InnerText;
                if (session == "")
                    session = Guid.NewGuid().ToString("N");
                StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n<UpdateResponse>\n");
                xml.AppendLine("<ClientSessionID>" + SecurityElement.Escape(session) + "</ClientSessionID>");
                xml.AppendLine("<AppName>Jalrivio</AppName>");
                xml.AppendLine("<AppBranch>" + SecurityElement.Escape(doc.SelectSingleNode("UpdateRequest/ClientBranch").InnerText) + "</AppBranch>");
                xml.AppendLine("<AppOperatingSystem>" + SecurityElement.Escape(doc.SelectSingleNode("UpdateRequest/ClientOperatingSystem").InnerText) + "</AppOperatingSystem>");
                xml.AppendLine("<AppCurrentVersion>" + newestVersion + "</AppCurrentVersion>");
                xml.AppendLine("<UpdaterLocation>" + baseAddress + "package/" + Path.GetFileName(packageFile) + "</UpdaterLocation>");
                xml.AppendLine("<Registered>false</Registered>");
                xml.AppendLine("</UpdateResponse>");
                return Encoding.UTF8.GetBytes(xml.ToString());
            }
            if (path == "/package/" + Path.GetFileName(packageFile))
            {
                // Streamed as a file server may stream it: chunked, with no length declared.
                response.SendChunked = true;
                return File.ReadAllBytes(packageFile);
            }
            if (path == "/errorreport" || path == "/feedback")
            {
                lock (this)
                    File.AppendAllText(reportsFile, body + Environment.NewLine);
                return Encoding.UTF8.GetBytes("<Received />");
            }
            response.StatusCode = 404;
            return new byte[0];
        }

        static void Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.WriteLine("usage: ProductServerStandIn <port> <newest version> <package file> <reports file>");
                return;
            }
            ProductServerStandIn server = new ProductServerStandIn(int.Parse(args[0]), args[1], args[2], args[3]);
            server.Start();
            Console.WriteLine("product server stand-in on http://127.0.0.1:" + args[0] + "/, Enter stops");
            // Without a console to read from it serves until it is ended.
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);
            server.Stop();
        }
    }
}
