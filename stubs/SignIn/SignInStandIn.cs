// Stand-in for the mail service's sign-in (ClientLogin) and its contact feed, which cannot be had
// here and are not rebuilt: a plain HTTP server on loopback for GMailContacts. The one account it
// knows signs in with an Auth token; the feed it serves for that token is a file given at start.
//   mono SignInStandIn.exe <port> <e-mail> <password> <feed file>
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Collections.Specialized;

namespace Jalrivio.Stubs
{
    public class SignInStandIn
    {
        private HttpListener listener = new HttpListener();
        private string email, password, feedFile;
        private string token = Guid.NewGuid().ToString("N");

        public SignInStandIn(int port, string email, string password, string feedFile)
        {
            this.email = email;
            this.password = password;
            this.feedFile = feedFile;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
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
                string reply = null;
                string path = context.Request.Url.AbsolutePath;
                if (path == "/accounts/ClientLogin")
                {
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    NameValueCollection form = new NameValueCollection();
                    foreach (string pair in body.Split('&'))
                    {
                        string[] parts = pair.Split(new char[] { '=' }, 2);
                        if (parts.Length == 2)
                            form[Uri.UnescapeDataString(parts[0].Replace('+', ' '))] = Uri.UnescapeDataString(parts[1].Replace('+', ' '));
                    }
                    // A wrong login gets no Auth line, as the real service answered it.
                    if (form["Email"] == email && form["Passwd"] == password)
                        reply = "SID=" + token + "\nLSID=" + token + "\nAuth=" + token + "\n";
                    else
                        reply = "Error=BadAuthentication\n";
                }
                else if (path == "/m8/feeds/contacts/default/full")
                {
                    if (context.Request.Headers["Authorization"] == "GoogleLogin auth=" + token)
                        reply = File.ReadAllText(feedFile);
                    else
                        context.Response.StatusCode = 401;
                }
                else
                    context.Response.StatusCode = 404;
                byte[] data = Encoding.UTF8.GetBytes(reply ?? "");
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        }

        static void Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.WriteLine("usage: SignInStandIn <port> <e-mail> <password> <feed file>");
                return;
            }
            SignInStandIn server = new SignInStandIn(int.Parse(args[0]), args[1], args[2], args[3]);
            server.Start();
            Console.WriteLine("sign-in stand-in on http://127.0.0.1:" + args[0] + "/, Enter stops");
            // Without a console to read from it serves until it is ended.
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);
            server.Stop();
        }
    }
}
