/*
 * Tests for the task queue, saved module state, and file-system input and data sources.
 * TaskManager keeps queued tasks in a SQLite file and calls a callback once a source has no
 * pending tasks left. InternalStateManager saves what registered modules return when it is closed
 * and gives it back per module name. FileSystemInput queues due sources as tasks and records them
 * in its state. Drain empties a queue by taking tasks until NextTask returns null.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using Jalrivio.BackBone;
using Jalrivio.BackBone.Input;
using Jalrivio.BackBone.Managers;
using Xunit;

namespace Jalrivio.Tests
{
    /// <summary>
    /// The task queue, the saved state of modules, and the file-system input's part that runs on
    /// Mono, with its data sources.
    /// </summary>
    public class TaskAndStateTests
    {
        /// <summary>
        /// Marks each task finished as it is taken, so source-finished callbacks fire during the
        /// drain.
        /// </summary>
        static List<string> Drain(TaskManager tasks)
        {
            List<string> done = new List<string>();
            for (TaskManager.TaskDescriptor task = tasks.NextTask(); task != null; task = tasks.NextTask())
            {
                // Tasks are written as "task#source" so a whole queue compares as one string
                // array.
                done.Add(task.taskString + "#" + task.sourceID);
                tasks.MarkTaskFinished(task);
            }
            return done;
        }

        [Fact]
        public void TasksAreQueuedOnceAndASourceReportsItsLastTask()
        {
            TaskManager tasks = new TaskManager(TestSupport.NewTempDir() + "tasks.sqlite");
            FileSystemInput module = new FileSystemInput();
            List<string> finished = new List<string>();
            // The callback receives the source id as a string.
            tasks.SetSourceFinishedCallback(s => finished.Add(s), module);
            tasks.AddTask("a", "S", module);
            tasks.AddTask("a", "S", module);
            tasks.AddTask("b", "S", module);
            tasks.AddTask("c", "T", module);

            TaskManager.TaskDescriptor first = tasks.NextTask();
            tasks.MarkTaskFinished(first);
            // S still has b pending, so S is not reported yet.
            Assert.Empty(finished);
            // Removing T's only task reports T at once, before anything is drained.
            tasks.RemoveTasksBySource("T");
            Assert.Equal(new[] { "T" }, finished);
            // Only b#S remains after one task was taken and T removed, so the second "a" for S was
            // not queued again.
            Assert.Equal(new[] { "b#S" }, Drain(tasks));
            Assert.Equal(new[] { "T", "S" }, finished);

            // A worker finishing the task that a cancel of its source removed changes no count.
            tasks.AddTask("d", "U", module);
            // The task is taken but not finished when its source is cancelled.
            TaskManager.TaskDescriptor removed = tasks.NextTask();
            tasks.RemoveTasksBySource("U");
            tasks.MarkTaskFinished(removed);
            tasks.AddTask("e", "U", module);
            Drain(tasks);
            // The cancel reports U, finishing the removed task adds nothing, and draining e
            // reports U a second time.
            Assert.Equal(new[] { "T", "S", "U", "U" }, finished);
            tasks.Close();
        }

        [Fact]
        public void StoredTasksAreReloadedAndFinishedOnesForgotten()
        {
            string file = TestSupport.NewTempDir() + "tasks.sqlite";
            TaskManager tasks = new TaskManager(file);
            tasks.AddTask("a", "S", this);
            tasks.AddTask("b", "S", this);
            // StoreState writes the queued tasks to the file before Close.
            tasks.StoreState();
            tasks.Close();

            // The module comes back as the type's full name string, because this test object was
            // passed as the module.
            tasks = new TaskManager(file);
            Assert.Equal(GetType().FullName, tasks.NextTask().module);
            tasks.MarkTaskFinished(tasks.NextTask());
            tasks.Close();
            Assert.Equal(new[] { "b#S" }, Drain(new TaskManager(file)));
        }

        [Fact]
        public void ModuleStateIsSavedAndGivenBackPerModule()
        {
            string file = TestSupport.NewTempDir() + "state.sqlite";
            InternalStateManager state = new InternalStateManager(file);
            // The registered function is called on Close, and each object it returns is saved
            // under this type's full name.
            state.RegisterInternalStatePreserve(this, () => new[] { Setup.Obj("a", "1", "b", "2"), Setup.Obj("c", "3") });
            state.Close();

            InternalStateManager reopened = new InternalStateManager(file);
            NameValueCollection[] mine = reopened.GetInternalState(GetType().FullName);
            Assert.Equal(new[] { "a=1 b=2", "c=3" }, mine.Select(n => string.Join(" ", n.AllKeys.Select(k => k + "=" + n[k]))).OrderBy(s => s));
            // A module with nothing saved gets an empty array, not null.
            Assert.Empty(reopened.GetInternalState("other"));
            // Close also saves a "global" entry whose lastupdate is seconds since 1970, so the
            // check allows a 60-second window.
            long lastUpdate = long.Parse(reopened.GetInternalState("global")[0]["lastupdate"]);
            Assert.InRange(lastUpdate, (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds - 60, (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds);

            // Opened before the first closes, since Close saves only registered modules.
            InternalStateManager onlyMine = new InternalStateManager(file, GetType().FullName);
            // The second constructor argument limits loading to that one module, so "global" comes
            // back empty.
            Assert.Equal(2, onlyMine.GetInternalState(GetType().FullName).Length);
            Assert.Empty(onlyMine.GetInternalState("global"));
            reopened.Close();
        }

        [Fact]
        public void FileSystemInputQueuesSourcesThatNeedAScanOnce()
        {
            TaskManager tasks = new TaskManager(TestSupport.NewTempDir() + "tasks.sqlite");
            FileSystemInput input = new FileSystemInput();
            // A runningTask entry in the initial state marks that source as already queued.
            input.Initalize(new[] { Setup.Obj("runningTask", "D:\\running\\") }, tasks, (s, l, i) => { });
            FileSystemDataSource due = new FileSystemDataSource("C:\\due\\", true);
            FileSystemDataSource fresh = new FileSystemDataSource("C:\\fresh\\", true) { LastScan = DateTime.Now };
            FileSystemDataSource off = new FileSystemDataSource("C:\\off\\", false);
            FileSystemDataSource running = new FileSystemDataSource("D:\\running\\", true);
            DataSource[] sources = { due, fresh, off, running };

            // Calling UpdateTasks twice still queues due only once.
            input.UpdateTasks(sources);
            input.UpdateTasks(sources);
            // Fresh was just scanned, off is disabled and running was already recorded, so only
            // due is queued.
            Assert.Equal("C:\\due\\", tasks.NextTask().taskString);
            // The state lists the restored running task and the newly queued one.
            Assert.Equal(new[] { "C:\\due\\", "D:\\running\\" }, input.GetInternalState().Select(n => n["runningTask"]).OrderBy(s => s));

            // Sources missing from the list are dropped from the state. Due was taken above, so
            // nothing is left in the queue.
            input.UpdateTasks(new DataSource[] { fresh });
            Assert.Null(tasks.NextTask());
            Assert.Empty(input.GetInternalState());
        }

        [Fact]
        public void ScanOfAMissingFolderWarnsAndGivesNothing()
        {
            // Storing no objects still creates the object store through BackBone.
            Setup setup = new Setup();
            setup.Store();
            BackDBConnector db = new BackDBConnector(setup.Dir + "backbone.sqlite");
            FileSystemInput input = new FileSystemInput();
            List<string> warnings = new List<string>();
            input.Initalize(new NameValueCollection[0], new TaskManager(setup.Dir + "tasks.sqlite"),
                (s, l, i) => { if (l == StatusMessageLevel.Warning) warnings.Add(s); });
            // A source disabled and enabled again is not excluded any more.
            input.UpdateTasks(new DataSource[] { new FileSystemDataSource("\\no\\such\\folder\\", false) });
            // LastScan is now, so re-enabling the source queues nothing.
            input.UpdateTasks(new DataSource[] { new FileSystemDataSource("\\no\\such\\folder\\", true) { LastScan = DateTime.Now } });

            Assert.Empty(input.Scan("/no/such/folder", "/no/such/folder", new ObjectQueryLanguageInterpreter(db)));
            // The only warning names the folder as the data source wrote it, not the path given to
            // Scan.
            Assert.Equal(new[] { "Can't find directory \\no\\such\\folder\\" }, warnings);
            db.Close();
        }

        [Fact]
        public void DataSourceRoundTripsThroughItsXmlAndKnowsWhenToScan()
        {
            // The & checks that the folder survives the XML round trip.
            FileSystemDataSource source = new FileSystemDataSource("C:\\a&b\\", false);
            // This TimeSpan is 1 day, 2 hours, 1 minute, which is more than the one day since
            // LastScan.
            source.ScanInterval = new TimeSpan(1, 2, 1, 0);
            source.LastScan = DateTime.Now.AddDays(-1);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(source.ToXMLNode());
            FileSystemDataSource loaded = new FileSystemDataSource(doc.DocumentElement);
            Assert.Equal("C:\\a&b\\", loaded.InnerValue);
            Assert.Equal(source.ScanInterval, loaded.ScanInterval);
            Assert.Equal(source.LastScan, loaded.LastScan);
            Assert.False(loaded.Enabled);

            // A disabled source reads "Do not index" whatever its interval.
            Assert.Equal("Do not index", loaded.HumanReadableScanInterval);
            loaded.Enabled = true;
            Assert.Equal("Scan every 1 day, 2 hours, 1 minute", loaded.HumanReadableScanInterval);
            Assert.False(loaded.ScanNeeded);
            // 23 hours is less than the day that has passed, so a scan is now due.
            loaded.ScanInterval = new TimeSpan(23, 0, 0);
            Assert.True(loaded.ScanNeeded);
        }
    }
}
