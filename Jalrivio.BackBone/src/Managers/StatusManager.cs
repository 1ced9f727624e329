/*
 * Fans each status message out to registered callbacks, each started with BeginInvoke, and writes
 * it to Logger. The first callback is its own LogWriter, which appends to a log file. The
 * constructor deletes that file, so each instance starts a new log; if the delete fails, the old
 * content is appended to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Jalrivio.BackBone.Properties;

using Jalrivio.BackBone.Utils;

namespace Jalrivio.BackBone.Managers
{
    public class StatusManager
    {
        private string logFile = null;
        private List<UpdateStatus> statusEvents = new List<UpdateStatus>();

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
            statusEvents.Add(new UpdateStatus(LogWriter));
        }

        public void UpdateStatus(string message, StatusMessageLevel level, IndexStatus status)
        {
            foreach (UpdateStatus ev in statusEvents)
            {
                // Callbacks run asynchronously and in no fixed order, so this returns before any
                // has finished, and two messages may reach a callback out of order.
                ev.BeginInvoke(message, level, status, null, null);
            }

            Logger.Write(level.ToString() + ": " + message);
        }

        public void AddStatusDisplayer(UpdateStatus callback)
        {
            statusEvents.Add(callback);
        }

        public void RemoveStatusDisplayer(UpdateStatus callback)
        {
            // Remove takes away one registration, so a callback added twice must be removed twice.
            if (statusEvents.Contains(callback))
                statusEvents.Remove(callback);
        }

        private void LogWriter(string statusString, StatusMessageLevel statusMessageLevel, IndexStatus indexStatus)
        {
            string data = "";
            // Levels without a case get no prefix; e.g. an Error "disk full" is written as "[err]
            // disk full" plus a newline.
            switch (statusMessageLevel)
            {
                case StatusMessageLevel.Error: data = "[err]"; break;
                case StatusMessageLevel.Message: data = "[msg]"; break;
                case StatusMessageLevel.Warning: data = "[wrn]"; break;
            }
            data += " " + statusString + Environment.NewLine;
            // The file is opened and closed for every message, so nothing is held open between
            // calls. The lock keeps two messages' handlers from opening it at once, which fails.
            lock (this)
                File.AppendAllText(logFile, data);
        }
    }
}
