using System;
using System.Collections.Generic;
using Jalrivio.BackBone.Properties;
using System.IO;

namespace Jalrivio.BackBone.Managers
{
    /// <summary>
    /// Fans each status message out to every registered displayer; the log file writer is always
    /// registered first.
    /// </summary>
    public class StatusManager
    {
        private string logfile = "";
        private List<UpdateStatus> statusEvents = new List<UpdateStatus>();

        public StatusManager(string logfile)
        {
            this.logfile = logfile;
            statusEvents.Add(new UpdateStatus(LogWriter));            
        }

        public void UpdateStatus(string statusString, StatusMessageLevel statusMessageLevel, IndexStatus indexStatus)
        {
            foreach (UpdateStatus ev in statusEvents)
            {
                // BeginInvoke runs each handler asynchronously and EndInvoke is never called, so
                // handlers can run out of order and on other threads, and their exceptions are not
                // seen here.
                ev.BeginInvoke(statusString, statusMessageLevel, indexStatus, null, null);
            }
        }

        public void AddStatusDisplayer(UpdateStatus callback)
        {
            statusEvents.Add(callback);
        }

        public void RemoveStatusDisplayer(UpdateStatus callback)
        {
            // Removing a callback that was never added does nothing.
            if (statusEvents.Contains(callback))
                statusEvents.Remove(callback);
        }

        private void LogWriter(string statusString, StatusMessageLevel statusMessageLevel, IndexStatus indexStatus)
        {
            string data = "";
            switch (statusMessageLevel)
            {
                case StatusMessageLevel.Error: data = "[err]"; break;
                case StatusMessageLevel.Message: data = "[msg]"; break;
                case StatusMessageLevel.Warning: data = "[wrn]"; break;
            }
            data += " " + statusString + Environment.NewLine;
            // The file is opened and closed for every message, so nothing is held open between
            // calls.
            File.AppendAllText(logfile, data);
        }
    }
}
