/*
 * Indexes one folder named on the command line and prints every status message to the console
 * until Enter is pressed. The configuration file supplies every other setting. A BackBone is built
 * from that configuration, the console printer is attached as an extra status displayer, and
 * retrieval runs between StartRetrieve and StopRetrieve.
 */
using System;

using Jalrivio.BackBone;
using Jalrivio.BackBone.Input;
using Jalrivio.BackBone.Managers;
using Jalrivio.BackBone.Utils;

namespace Jalrivio.ConsoleTest
{
    class Program
    {
        /// <summary>
        /// StatusManager invokes this asynchronously on another thread; only the text is printed,
        /// and the level and index state are dropped.
        /// </summary>
        static void ConsoleUpdateStatus(String s, StatusMessageLevel statusLevel, IndexStatus indexStatus)
        {
            Console.WriteLine(s);
        }
        
        static void ScTest()
        {
            string[] a = TextProcessor.Tokenize(TextProcessor.EscapeString("qwe\\\"") + "asd;objecttype=\"file\";extension=\"mp3\"");
        }
        
        static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: consoletest <directory to index>");
                Environment.Exit(0);
            }
            Console.WriteLine("indexing started, press enter to stop");
            // The relative path resolves against the current working directory, not the
            // executable's folder.
            ConfigurationManager conf = new ConfigurationManager("../conf/Jalrivio.config.xml");
            // Clears the configured data sources so only the folder given here is indexed.
            conf.datasources.Clear();
            conf.datasources.AddRange(new DataSource[] { new FileSystemDataSource(args[0], true) });
            BackBone.BackBone backbone = new BackBone.BackBone(conf);
            // Any message the BackBone issues before this line reaches only the log file.
            backbone.statusManager.AddStatusDisplayer(new UpdateStatus(ConsoleUpdateStatus));
            backbone.StartRetrieve();
            // Blocks until Enter; indexing runs while this waits, and status lines keep printing.
            Console.ReadLine();
            backbone.StopRetrieve();
        }
    }
}
