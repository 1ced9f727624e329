/*
 * Starts the application's main control, shows its window unless launched with "/autorun" as the
 * first argument, and runs a message loop with no main form. Outside a debugger, an unhandled
 * UI-thread exception shuts the main control down and opens an error report.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Jalrivio.BackBone;
using System.Reflection;
using Jalrivio.VisualizerFrame.Options;
using Jalrivio.ProductServices;
using Jalrivio.ProductServices.WebServices;

namespace Jalrivio.VisualizerFrame
{
    static class Program
    {
        static MainControl mainControl = null;
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            }

            bool autorun = false;
            if (args.Length > 0)
            {
                if (args[0] == "/autorun")
                {
                    autorun = true;
                }
            }
            mainControl = new MainControl();
            if (!autorun) mainControl.mainForm.Show();
            // Run without a form keeps the loop alive with no window shown, which lets autorun
            // start hidden.
            Application.Run();                        
        }
        static bool isCrashed = false;
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // A second exception after the first crash exits at once with code 0 instead of
            // reporting again.
            if (isCrashed) { Environment.Exit(0); }
            if (System.Diagnostics.Debugger.IsAttached) throw e.Exception;
            // The session is read before ShutDown so the report can still carry it.
            String session = mainControl.clientConf.clientOptions["ClientSession"];
            isCrashed = true;
            mainControl.ShutDown(false);
            mainControl.mainForm = null;
            ApplicationVersion av = VersionControl.GetCurrentVersion("beta",typeof(BackBone.BackBone).Assembly);
            new ErrorReportingForm(av,session,e.Exception).Show();
        }
    }
}
