/*
 * Drives BackBone end to end through its public calls. Each test builds a Setup from data-source
 * entries, starts a BackBone from it, and runs, pauses or limits indexing. It then checks the
 * status messages Setup collects, the index log, or the SQLite stores under Setup.Dir. Most
 * sources are paths that do not exist, and the run reports those with messages of their own. One
 * test makes real folders and files. WaitUntilFinish always comes before a check of the finished
 * state, and ShutDown comes before the stores are opened directly.
 */
using System;
using System.IO;
using System.Threading;
using Jalrivio.BackBone;
using Jalrivio.BackBone.Managers;
using Xunit;

namespace Jalrivio.Tests
{
    /// <summary>
    /// The indexing run: BackBone's stores, its thread and its status messages.
    /// </summary>
    public class BackBoneTests
    {
        [Fact]
        public void IndexingRunCreatesStoresAndReportsToLogAndDisplayers()
        {
            // Neither source exists, so the run reports each as a warning, which the message and
            // log checks below look for.
            Setup setup = new Setup(Setup.Source("/no/a") + Setup.Source("/no/b"));
            BackBone.BackBone backbone = setup.StartBackBone();
            // The three SQLite stores exist as soon as the BackBone is started, before any
            // retrieve has run.
            foreach (string store in new[] { "backbone.sqlite", "tasklist.sqlite", "internalstate.sqlite" })
                Assert.True(File.Exists(setup.Dir + store), store);

            backbone.StartRetrieve();
            // IsRunning is already true straight after StartRetrieve, and WaitUntilFinish blocks
            // until the run ends.
            Assert.True(backbone.IsRunning());
            backbone.WaitUntilFinish();
            Assert.False(backbone.IsRunning());
            // Messages read as type, status, then text. Paths come out with backslashes and a
            // trailing one, so /no/b is matched as \no\b\.
            setup.WaitForMessage("Message Finished Index process finished");
            setup.WaitForMessage("Warning Running Can't find directory \\no\\b\\");
            backbone.ShutDown();

            // The log is written by handlers on other threads: read until its last line is there.
            string log = "";
            // Tries at most 100 times, 50 ms apart, which is about five seconds. An IOException
            // while the file is held open is swallowed and the read is tried again.
            for (int i = 0; i < 100 && !log.Contains("[msg] Index process finished"); i++, Thread.Sleep(50))
                try { log = File.ReadAllText(setup.Dir + "index.log"); } catch (IOException) { }
            // The log prefixes warnings with [wrn] and messages with [msg]. The /no/a warning is
            // checked here, and the /no/b one was checked among the messages above.
            Assert.Contains("[wrn] Can't find directory \\no\\a\\", log);
            Assert.Contains("[msg] Index process finished", log);
        }

        [Fact]
        public void StopRetrievePausesAndUpdateIndexScansEverySourceAgain()
        {
            // Four sources, so that stopping right after the start leaves the last one unreached.
            Setup setup = new Setup(Setup.Source("/no/a") + Setup.Source("/no/b") + Setup.Source("/no/c") + Setup.Source("/no/d"));
            BackBone.BackBone backbone = setup.StartBackBone();
            backbone.StartRetrieve();
            // Stopping straight after the start pauses the run instead of finishing it. The check
            // two lines down shows that no message has named the fourth source yet.
            backbone.StopRetrieve();
            setup.WaitForMessage("Message Paused Index process paused");
            Assert.False(backbone.IsRunning());
            Assert.DoesNotContain(setup.Messages, m => m.Contains("\\no\\d\\"));

            // After a pause, UpdateIndex carries the run on to its end, and the run reaches
            // \no\d\.
            backbone.UpdateIndex();
            backbone.WaitUntilFinish();
            setup.WaitForMessage("Message Finished Index process finished");
            setup.WaitForMessage("Message Running Indexing directory \\no\\d\\");
            // A second UpdateIndex on a finished run scans from the first source again, so the
            // /no/a indexing message is awaited with a count of 2.
            backbone.UpdateIndex();
            backbone.WaitUntilFinish();
            setup.WaitForMessage("Message Running Indexing directory \\no\\a\\", 2);
            backbone.ShutDown();
        }

        [Fact]
        public void RescanSendsAFileEditedInPlaceAndKeepsOneRecordPerFolder()
        {
            // On Mono "s:\<name>1\" is one relative folder name, as the input rebuilds it.
            string name = "s:\\" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // On Mono the backslashes are part of the folder names. The slash in name +
            // "1\\/a.txt" is the real separator, so a.txt lies inside the first folder.
            Directory.CreateDirectory(name + "1\\");
            Directory.CreateDirectory(name + "2\\");
            File.WriteAllText(name + "1\\/a.txt", "a");
            DateTime folderDate = new DateTime(2020, 1, 2, 3, 4, 5);
            // The folder's date is fixed only after a.txt has been created, since creating the
            // file changes it.
            Directory.SetLastWriteTime(name + "1\\", folderDate);
            Setup setup = new Setup(Setup.Source(name + "1") + Setup.Source(name + "2"));
            BackBone.BackBone backbone = setup.StartBackBone();
            backbone.StartRetrieve();
            backbone.WaitUntilFinish();

            // Written in place: the folder's own date stays as it was.
            File.WriteAllText(name + "1\\/a.txt", "longer");
            // The file's date moves a minute ahead and the folder's date is put back, so only the
            // file's own date shows the change to the rescan.
            File.SetLastWriteTime(name + "1\\/a.txt", DateTime.Now.AddMinutes(1));
            Directory.SetLastWriteTime(name + "1\\", folderDate);
            backbone.UpdateIndex();
            backbone.WaitUntilFinish();
            backbone.ShutDown();

            BackDBConnector db = new BackDBConnector(setup.Dir + "backbone.sqlite");
            // A filesize of 6 is the length of "longer", not the 1 of the first "a". Assert.Single
            // also fails if the rescan added a second row for /a.txt.
            Assert.Equal("6", Assert.Single(db.GetTable("select filesize from md_objects where filename = '/a.txt'"))["filesize"]);
            // Substring(3) drops the leading s:\ and leaves the eight hex characters. The folder's
            // record is named those plus 1, and it must occur once after two scans.
            Assert.Single(db.GetTable("select id from md_objects where objecttype = 'directory' and filename = '" + name.Substring(3) + "1'"));
            db.Close();
        }

        [Fact]
        public void LimitedRetrieveRunsThatManyTasksAndKeepsTheRest()
        {
            Setup setup = new Setup(Setup.Source("/no/a") + Setup.Source("/no/b") + Setup.Source("/no/c"));
            BackBone.BackBone backbone = setup.StartBackBone();
            // Only one task runs: /no/a is indexed, and the run finishes without reaching /no/b.
            backbone.StartLimitedRetrieve(1);
            backbone.WaitUntilFinish();
            setup.WaitForMessage("Message Finished Index process finished");
            backbone.ShutDown();
            Assert.DoesNotContain(setup.Messages, m => m.Contains("\\no\\b\\"));

            TaskManager tasks = new TaskManager(setup.Dir + "tasklist.sqlite");
            // NextTask does not take the task off the list. The call on the next line gets /no/b
            // again, and marking it finished brings /no/c up.
            Assert.Equal("/no/b", tasks.NextTask().taskString);
            tasks.MarkTaskFinished(tasks.NextTask());
            Assert.Equal("/no/c", tasks.NextTask().taskString);
            tasks.Close();
        }
    }
}
