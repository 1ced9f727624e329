using System;
using System.IO;

using Jalrivio.BackBone.Utils;

namespace Jalrivio.BackBone.Managers
{
    public class StatusManager
    {
        private string logFile = null;

        /// <summary>
        /// The previous log file is deleted on construction, so each run starts a fresh log; a
        /// failed delete is ignored and new lines are appended to the old file.
        /// </summary>
        public StatusManager(string logFile)
        {
            this.logFile = logFile;
            if (File.Exists(logFile))
            {
                try
                {
                    File.Delete(logFile);
                }
                catch (Exception) { }
            }
        }

        public void UpdateStatus(string message, StatusMessageLevel level, IndexStatus status)
        {
            if (logFile != null)
            {
                try
                {
                    // The file is reopened in append mode for every message, so nothing stays
                    // locked between calls; any I/O failure is swallowed and the message still
                    // reaches Logger.
                    using (FileStream f = new FileStream(logFile, FileMode.Append, FileAccess.Write))
                    {
                        StreamWriter sw = new StreamWriter(f);
                        sw.WriteLine(level.ToString() + ": " + message);
                        sw.Close();
                    }
                }
                catch (Exception) { }
            }

            Logger.Write(level.ToString() + ": " + message);
        }
    }
}
