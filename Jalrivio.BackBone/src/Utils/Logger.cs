/*
 * Appends timestamped lines to ./AppData/app.log, opening and closing the file on each write. The
 * static LogHeader initializer writes a blank line and "Log opened" once, before the first logged
 * line.
 */
using System;
using System.IO;

namespace Jalrivio.BackBone.Utils
{
    public static class Logger
    {
        private static string logFile = "./AppData/app.log";

        private class LogHeader
        {
            public LogHeader()
            {
                Write("");
                Write("Log opened");
            }
        }
        private static LogHeader logHeader = new LogHeader();

        public static void Write(string line)
        {
            StreamWriter sw = null;
            // The path is relative to the working directory, and the file cannot be created if the
            // AppData directory does not exist.
            if (File.Exists(logFile))
                sw = new StreamWriter(File.Open(logFile, FileMode.Append));
            else
                sw = File.CreateText(logFile);

            sw.WriteLine(DateTime.Now.ToString() + " " + line);
            sw.Close();
        }

    }
}
