/*
 * Keeps a queue of indexing tasks in memory, each holding a module name, a task string and a
 * source ID, and persists them in an SQLite table through the DBConnector base. The constructor
 * reloads the stored rows. AddTask drops duplicates and counts tasks per source. NextTask only
 * peeks at the head, so the caller must pass that task to MarkTaskFinished, which deletes its row
 * and fires the module's callback when the count for its source reaches zero. StoreState inserts
 * tasks that have no id yet, and Close calls it before the connection closes. The list and the
 * per-source counters are only touched under a lock on taskList.
 */
using System;
using System.Collections.Generic;
using Jalrivio.BackBone.Utils;
using System.Collections.Specialized;
using System.Data.SQLite;

namespace Jalrivio.BackBone.Managers
{
    public class TaskManager : DBConnector
    {
        /// <summary>
        /// Rows are keyed by an integer id, which StoreState reads back into TaskDescriptor.id so
        /// that MarkTaskFinished can later delete the row.
        /// </summary>
        private string[] dbSchema = new string[]
        {
            "CREATE TABLE 'mv_tasklist' ( 'id' INTEGER PRIMARY KEY NOT NULL, 'module' TEXT NOT NULL, " +
            " 'taskString' TEXT NOT NULL, 'sourceID' TEXT NOT NULL);",
            
            "CREATE INDEX 'idx_task_module' on mv_tasklist (module ASC);"
        };

        /// <summary>
        /// Hands the table and index statements above to the DBConnector base.
        /// </summary>
        internal override string[] GetSchema() { return dbSchema; }



        /// <summary>
        /// Kept in insertion order, and NextTask returns the first entry, so tasks are served first
        /// in, first out.
        /// </summary>
        private List<TaskDescriptor> taskList = new List<TaskDescriptor>();
        /// <summary>
        /// Number of queued tasks per source ID; an entry that falls to zero stays in the
        /// dictionary at zero.
        /// </summary>
        private Dictionary<string, int> sourceCounter = new Dictionary<string, int>();
        /// <summary>
        /// Keyed by the full type name of the module object, the same string that tasks carry in
        /// their module field.
        /// </summary>
        private Dictionary<string, SourceFinishedCallback> finishedCallbacks = new Dictionary<string, SourceFinishedCallback>();

        /// <summary>
        /// The id stays null until the task has a database row, either loaded in the constructor or
        /// inserted by StoreState.
        /// </summary>
        public class TaskDescriptor
        {
            public string id = null;
            public string module;
            public string taskString;
            public string sourceID;

            public override string ToString()
            {
                // For example, a task that has not been stored yet prints as "[nc] :Mod (x) #s1".
                return (id == null ? "[nc]" : id) + " :" + module + " (" + taskString + ") #" + sourceID;
            }
        }

        /// <summary>
        /// Loaded rows keep their database ids, so StoreState does not insert them again.
        /// </summary>
        public TaskManager(string filename)
            : base(filename)
        {
            NameValueCollection[] tasks = GetTable("select * from mv_tasklist");
            foreach (NameValueCollection nvc in tasks)
            {
                AddTask(nvc["id"], nvc["taskString"], nvc["sourceID"], nvc["module"]);
            }
        }

        /// <summary>
        /// Takes its id as a string, null for a task that is not yet stored.
        /// </summary>
        private void AddTask(string id, string taskString, string sourceID, string taskModule)
        {
            lock (taskList)
            {
                // check for existing task.
                TaskDescriptor task = taskList.Find(delegate(TaskDescriptor tp)
                {
                    // A duplicate is matched on module, taskString and sourceID only, so adding
                    // ("M","a","s1") twice queues one task and leaves the counter for "s1" at 1.
                    return tp.module == taskModule &&
                        tp.taskString == taskString &&
                        tp.sourceID == sourceID;
                });
                // only non-existing ones.
                if (task != null) return;

                // add new task to queue.
                task = new TaskDescriptor()
                {
                    id = id,
                    sourceID = sourceID,
                    module = taskModule,
                    taskString = taskString
                };
                taskList.Add(task);

                // add or increment source counter.
                if (sourceCounter.ContainsKey(sourceID))
                    sourceCounter[sourceID]++;
                else
                    sourceCounter.Add(sourceID, 1);
            }
        }

        /// <summary>
        /// The module key is the runtime type name of taskModule, so every instance of the same
        /// type shares its tasks and its finished callback.
        /// </summary>
        public void AddTask(string taskString, string sourceID, object taskModule)
        {
            string module = taskModule.GetType().FullName;
            AddTask(null, taskString, sourceID, module);
        }


        /// <summary>
        /// Does not remove the task; repeated calls return the same task until MarkTaskFinished is
        /// called for it.
        /// </summary>
        public TaskDescriptor NextTask()
        {
            lock (taskList)
            {
                if (taskList.Count == 0) return null;
                return taskList[0];
            }
        }


        /// <summary>
        /// Remove compares by reference, because TaskDescriptor does not override Equals, so the
        /// caller must pass the very object that NextTask returned.
        /// </summary>
        public void MarkTaskFinished(TaskDescriptor task)
        {
            lock (taskList)
            {
                // remove from task list; a task already removed, e.g. by a cancel of its source,
                // is not counted down twice.
                if (!taskList.Remove(task)) return;

                // remove from database queue.
                if (task.id != null)
                {
                    using (SQLiteCommand cmd = dbConnection.CreateCommand())
                    {
                        cmd.CommandText = "delete from mv_tasklist where id = @id";
                        cmd.Parameters.AddWithValue("id", task.id);
                        // The count of deleted rows is not checked; a task that has no matching
                        // row is still removed from memory.
                        int result = cmd.ExecuteNonQuery();
                    }
                }

                // decrement source counter
                if (sourceCounter.ContainsKey(task.sourceID))
                {
                    sourceCounter[task.sourceID]--;
                    // handle source finished callback.
                    if (sourceCounter[task.sourceID] == 0)
                    {
                        // The callback runs while the taskList lock is still held, and it is
                        // looked up by the module of the last finished task of that source.
                        if (finishedCallbacks.ContainsKey(task.module))
                            finishedCallbacks[task.module].Invoke(task.sourceID);
                    }
                }
            }
        }

        public void RemoveTasksBySource(string sourceID)
        {
            // Searches taskList under its lock, then removes each match through
            // MarkTaskFinished, which fires the finished callback like a normal completion.
            lock (taskList)
            {
                // FindAll returns a new list, so removing inside the loop is allowed.
                // MarkTaskFinished takes the same lock again, which a C# lock permits on the same
                // thread.
                List<TaskDescriptor> cancelTasks = taskList.FindAll(delegate(TaskDescriptor ctd)
                {
                    return ctd.sourceID == sourceID;
                });
                foreach (TaskDescriptor ctd in cancelTasks)
                {
                    MarkTaskFinished(ctd);
                }
            }
        }

        public void SetSourceFinishedCallback(SourceFinishedCallback scb, object taskModule)
        {
            // Dictionary.Add throws an ArgumentException if a callback is already registered for
            // that module type, and this call takes no lock.
            finishedCallbacks.Add(taskModule.GetType().FullName, scb);
        }

        /// <summary>
        /// Only tasks whose id is still null are inserted; tasks that already have an id are left
        /// untouched.
        /// </summary>
        public void StoreState()
        {
            lock (taskList)
            {
                foreach (TaskDescriptor task in taskList)
                {
                    if (task.id == null)
                    {
                        SQLiteCommand cmd = dbConnection.CreateCommand();
                        using (cmd)
                        {
                            cmd.CommandText =
                                "insert into mv_tasklist (module, taskString, sourceID) " +
                                "values (@module, @taskString, @sourceID)";
                            cmd.Parameters.AddWithValue("module", task.module);
                            cmd.Parameters.AddWithValue("taskString", task.taskString);
                            cmd.Parameters.AddWithValue("sourceID", task.sourceID);
                            int result = cmd.ExecuteNonQuery();
                            // Any result other than exactly one inserted row aborts the store with
                            // an exception.
                            if (result != 1)
                                throw new Exception("error while storing task object");
                        }

                        // read new id
                        int id = 0;
                        cmd = dbConnection.CreateCommand();
                        using (cmd)
                        {
                            // Must run on the same connection right after the insert, because
                            // last_insert_rowid reports the last insert made on that connection.
                            cmd.CommandText = "SELECT last_insert_rowid()";
                            using (SQLiteDataReader reader = cmd.ExecuteReader())
                            {
                                reader.Read();
                                id = reader.GetInt32(0);
                            }
                        }
                        task.id = id.ToString();
                    }
                }
                // The base CommitTransaction is called once, after all the pending tasks have been
                // inserted.
                CommitTransaction();
            }
        }

        /// <summary>
        /// Receives the ID of the source whose task count has just reached zero.
        /// </summary>
        public delegate void SourceFinishedCallback(string sourceID);

        public override void Close()
        {
            // Runs before base.Close because StoreState still needs dbConnection open.
            StoreState();
            base.Close();
        }
    }
}
