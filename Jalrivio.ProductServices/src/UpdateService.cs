/*
 * The constructor stores the version, the interval and the three callbacks, builds a
 * VersionControl from the client session and starts one check thread, so checking begins as soon
 * as the object exists. Run calls Check and then sleeps, with no exit from the loop. Check
 * compares the session id from before and after the server request and reports a changed id, then
 * the registration flag, then a newer version. Every callback runs on the check thread, not on the
 * caller's thread.
 */
using System.Threading;
using Jalrivio.ProductServices.WebServices;

namespace Jalrivio.ProductServices
{
    /// <summary>
    /// Asks the product server for the newest version on a background thread, at once and then
    /// every interval, and reports what changed through the callbacks. A failed check changes
    /// nothing.
    /// </summary>
    public class UpdateService
    {
        public delegate void UpdateAvailable(ApplicationVersion nextVersion);
        public delegate void UpdateSession(string clientSession);
        public delegate void UpdateRegState(bool isRegistered);

        private ApplicationVersion thisVersion = null;
        private int checkInterval = 0;
        private VersionControl versionControl = null;
        private UpdateAvailable updateAvailable = null;
        private UpdateSession updateSession = null;
        private UpdateRegState updateRegState = null;

        /// <param name="checkInterval">Seconds between two checks.</param>
        public UpdateService(ApplicationVersion thisVersion, int checkInterval, string clientSession,
            UpdateAvailable updateAvailable, UpdateSession updateSession, UpdateRegState updateRegState)
        {
            this.thisVersion = thisVersion;
            this.checkInterval = checkInterval;
            this.versionControl = new VersionControl(clientSession);
            this.updateAvailable = updateAvailable;
            this.updateSession = updateSession;
            this.updateRegState = updateRegState;

            // IsBackground lets the process exit while this thread sleeps or checks, since the
            // loop never ends by itself.
            Thread checkThread = new Thread(Run);
            checkThread.IsBackground = true;
            checkThread.Priority = ThreadPriority.BelowNormal;
            checkThread.Start();
        }

        private void Run()
        {
            while (true)
            {
                Check();
                // checkInterval is in seconds, so a value of 3600 sleeps 3,600,000 ms between two
                // checks.
                Thread.Sleep(checkInterval * 1000);
            }
        }

        private void Check()
        {
            // This is read before the request so that a session id the server assigns during
            // GetLatestVersionInfo can be detected and passed on.
            string session = versionControl.ClientSID;
            ApplicationVersion latest = versionControl.GetLatestVersionInfo(thisVersion);
            if (latest == null)
                return;
            if (versionControl.ClientSID != session)
                updateSession(versionControl.ClientSID);
            updateRegState(latest.isRegistered);
            if (latest.IsNewer(thisVersion))
                updateAvailable(latest);
        }
    }
}
