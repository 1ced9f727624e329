using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;

namespace Jalrivio.BackBone.Utils
{
    /// <summary>
    /// Measures nested named sections with the performance counter and writes an HTML summary when
    /// the process exits.
    /// </summary>
    public static class Profiler
    {
        /// <summary> 
        /// The Win32 API function to read the processor clock, used for 
        /// high-accuracy timing. 
        /// </summary> 
        [DllImport("Kernel32.dll", EntryPoint = "QueryPerformanceCounter")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        /// <summary> 
        /// The Win32 API function to get the clock frequency, used for 
        /// high-accuracy timing. 
        /// </summary> 
        [DllImport("Kernel32.dll", EntryPoint = "QueryPerformanceFrequency")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);


        /// <summary> 
        /// Gets the frequency of the timer as reported by the Windows API. 
        /// </summary> 
        private static long GetFrequency()
        {
            long freq;
            // Get the clock frequency
            if (!QueryPerformanceFrequency(out freq))
            {
                // high-performance counter not supported 
                throw new Exception("high-performance counter not supported");
            }
            // return the frequency 

            return freq;
        }

        /// <summary> 
        /// The actual clock frequency (ticks per second), used for 
        /// high-accuracy timing. 
        /// </summary> 
        private static long frequency = GetFrequency();

        private class ProcInfo
        {
            public string procName = "";
            public int timesCalled = 0;
            public double avgRunTime = 0;
            /// <summary>
            /// Large starting value so the first recorded time always becomes the minimum.
            /// </summary>
            public double minRunTime = 9.999999999e9;
            public double maxRunTime = 0;
            public double totalRunTime = 0;

            public void AddNewProfile(double runTime)
            {
                totalRunTime += runTime;
                minRunTime = Math.Min(minRunTime, runTime);
                maxRunTime = Math.Max(maxRunTime, runTime);
                if (timesCalled == 0)
                    avgRunTime = runTime;
                else
                    avgRunTime = (avgRunTime * timesCalled + runTime) / (timesCalled + 1);
                timesCalled++;
            }
        }

        private static object LoggerLock = new object();

        private class Logger
        {
            private string FileName;
            private StreamWriter log = null;
            public Logger(string _fileName)
            {
                FileName = _fileName;
                if (File.Exists(FileName))
                {
                    log = new StreamWriter(File.Open(FileName, FileMode.Append));
                }
                else
                {
                    log = File.CreateText(FileName);
                }
                log.AutoFlush = true;
                // Writes the summary at process exit, so a process killed without a normal exit
                // loses it.
                AppDomain.CurrentDomain.ProcessExit += new EventHandler(CurrentDomain_ProcessExit);
            }

            private void CurrentDomain_ProcessExit(object sender, EventArgs e)
            {
                // The heading says "opened" but is written at exit, with the exit time.
                log.WriteLine("<h1>Log opened at " + DateTime.Now.ToString() + "</h1></br>");
                log.WriteLine("<table border=\"1\">");
                log.WriteLine("<tr><td>Proc name</td><td>Number of calls</td><td>Min runtime</td>");
                log.WriteLine("<td>Avg runtime</td><td>Max runtime</td><td>Total runtime</td></tr>");
                ProcInfo pi;
                foreach (string k in procInfo.Keys)
                {
                    pi = procInfo[k];
                    log.WriteLine("<tr><td>" + pi.procName + "</td><td>" + pi.timesCalled + "</td>");
                    log.WriteLine("<td>" + pi.minRunTime + "</td><td>" + pi.avgRunTime + "</td>");
                    log.WriteLine("<td>" + pi.maxRunTime + "</td><td>" + pi.totalRunTime + "</td></tr>");
                }
                log.WriteLine("</table>");
                log.WriteLine("<h2>Log closed at " + DateTime.Now.ToString() + "</h2></br>");
                log.WriteLine("<hr size=\"1\" />");
                log.Close();
            }
        }


        /// <summary> 
        /// The stack containing the start times of the internal operation. 
        /// </summary> 
        private static Stack<long> startTimesStack = new Stack<long>();

        /// <summary> 
        /// The stack containing the names of the internal operation. 
        /// </summary> 
        private static Stack<string> startProcStack = new Stack<string>();

        private static Dictionary<string, ProcInfo> procInfo = new Dictionary<string, ProcInfo>();

        /// <summary>
        /// Relative path; the AppData directory must exist or class initialization throws.
        /// </summary>
        private static Logger logger = new Logger("./AppData/profile.html");

        /// <summary>
        /// StartProc and FinishProc must pair like brackets: one shared stack serves all threads,
        /// so interleaved threads get each other's start times.
        /// </summary>
        public static void StartProc(string procname)
        {
            long startTime;

            // Get the clock time 
            QueryPerformanceCounter(out startTime);
            lock (LoggerLock)
            {
                // push it on to the stack 
                startTimesStack.Push(startTime);
                startProcStack.Push(procname);
            }
        }


        public static double FinishProc()
        {
            long endTime;

            // Get the clock time 
            QueryPerformanceCounter(out endTime);

            // Exit of the main function or profiling methods before any methods
            // called (in main) were profiled 
            if (startTimesStack.Count == 0)
            {
                return 0;
            }

            double ret = 0;
            long startTime;
            string procname;
            ProcInfo pi;
            lock (LoggerLock)
            {
                startTime = startTimesStack.Pop();
                procname = startProcStack.Pop();
                // Ticks divided by ticks per second gives seconds, e.g. 5,000 ticks at 10,000,000
                // per second is 0.0005.
                ret = ((double)(endTime - startTime)) / frequency;
                if (!procInfo.ContainsKey(procname))
                {
                    procInfo.Add(procname, new ProcInfo { procName = procname });
                }
                pi = procInfo[procname];
                pi.AddNewProfile(ret);
            }
            // Return the execution time expressed in seconds 
            return ret;
        }
    }
}
