/*
 * Runs an indexing loop on a background thread. Each input module turns the data sources into
 * tasks, and each task is scanned into objects. Those objects are filtered and then inserted,
 * updated or removed in backbone.sqlite, and their properties are indexed. The constructor builds
 * the schema from the inputs and filters, creates the database file when missing, opens the stores
 * and hands each input its saved state. StartRetrieve and StartLimitedRetrieve launch RunRetrieve,
 * while StopRetrieve clears the shared retrieveRunning flag and joins the thread. Writes go into
 * open transactions that RunRetrieve commits in batches, and a run ends by committing objects and
 * saving input and task state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.Specialized;
using System.Threading;
using System.Data;

using Jalrivio.BackBone.Utils;
using Jalrivio.BackBone.Managers;
using Jalrivio.BackBone.Search;
using Jalrivio.BackBone.Input;
using Jalrivio.BackBone.Filters;

namespace Jalrivio.BackBone
{
    public class BackBone
    {

        private BackDBConnector dbConnection = null;
        private ConfigurationManager config = null;
        /// <summary>
        /// Public; displayers registered on it through AddStatusDisplayer receive every status
        /// message of the indexing loop.
        /// </summary>
        public StatusManager statusManager = null;
        private IndexBuilder indexBuilder = null;

        private TaskManager taskManager = null;
        private InternalStateManager internalStateManager = null;
        private FilterManager filterManager = null;

        /// <summary>
        /// Shared between the caller's thread and the indexing thread: the Start methods set it,
        /// StopRetrieve clears it, the loop checks it once per task, and RunRetrieve clears it when
        /// done.
        /// </summary>
        private bool retrieveRunning = false;
        private Thread indexingThread = null;

        /// <summary>
        /// Optional; invoked after each batch commit and once at the end of every run.
        /// </summary>
        public UpdateView updateView= null;
        /// <summary>
        /// Null means no limit; otherwise the number of tasks from known modules still to process
        /// before the loop stops.
        /// </summary>
        private int? maxCycles = null;

        public BackBone(ConfigurationManager config)
        {
            this.config = config;

            // StatusManager deletes an existing log file when constructed, so each BackBone starts
            // a new index.log.
            statusManager = new StatusManager(config.AppDataDir + "index.log");

            var filters = new List<IFilter>();
            config.filters.ForEach(delegate(FilterEntry e) { filters.Add(e.Filter); });

            
            // The schema comes from all inputs and from the filters in config.filters. It creates
            // the database only when backbone.sqlite is missing, but is stored into the opened
            // database on every start.
            SchemaManager sm = new SchemaManager(this.config.inputs.Values, filters);
            List<NameValueCollection> cSchema = sm.GetSchema();

            if (!File.Exists(config.AppDataDir + "backbone.sqlite"))
                BackDBConnector.CreateDatabase(config.AppDataDir + "backbone.sqlite", cSchema);


            dbConnection = new BackDBConnector(config.AppDataDir + "backbone.sqlite");

            
            sm.StoreSchema(dbConnection);

            taskManager = new TaskManager(config.AppDataDir + "tasklist.sqlite");
            internalStateManager = new InternalStateManager(config.AppDataDir + "internalstate.sqlite");
            filterManager = new FilterManager(config.filters.ToArray());

            indexBuilder = new IndexBuilder(dbConnection);

            Logger.Write("Backbone running.");


            // Each input gets the state saved under its module key and is registered with its
            // GetInternalState as preserver; RunRetrieve calls internalStateManager.Save at the
            // end of every run.
            foreach ( string module in config.inputs.Keys)
            {
                IInput inp = config.inputs[module];
                NameValueCollection[] cd = internalStateManager.GetInternalState(module);
                inp.Initalize(cd, taskManager, new UpdateStatus(statusManager.UpdateStatus));
                internalStateManager.RegisterInternalStatePreserve(inp, new InternalStateManager.InternalStatePreserver(inp.GetInternalState));
            }
        }


        /// <summary>
        /// Body of the indexing thread. It lets each input turn the data sources into tasks, then
        /// takes tasks one by one until the queue is empty, StopRetrieve clears retrieveRunning, or
        /// maxCycles runs out.
        /// </summary>
        void RunRetrieve()
        {
            statusManager.UpdateStatus("Starting index process @ " + DateTime.Now.ToString() + "...",
                StatusMessageLevel.Message, IndexStatus.Running);

            // update inputs!!;
            foreach (string m in config.inputs.Keys)
            {
                // UpdateTasks sees each data source's previous LastScan, since the new timestamps
                // are set only after this loop.
                IInput cInput = config.inputs[m];
                cInput.UpdateTasks(config.datasources.ToArray());
            }


            // marking all data sources directories as updated ... 

            foreach (DataSource ds in config.datasources)
                ds.LastScan = DateTime.Now;

            int totalcommits = 0;


            // Both stores work inside open transactions from here on; the batch commit below
            // begins new ones right after committing.
            dbConnection.BeginTransaction();
            taskManager.BeginTransaction();

            // One interpreter over the same connection is passed to every Scan call of this run.
            ObjectQueryLanguageInterpreter ql = new ObjectQueryLanguageInterpreter(dbConnection);

            while (retrieveRunning)
            {
                // Limits the loop to at most about ten tasks a second, on top of the 10 ms pause
                // before each object.
                Thread.Sleep(100);
                
                Profiler.StartProc("TaskProcess cycle");
                TaskManager.TaskDescriptor task = taskManager.NextTask();


                // An empty queue ends the run with retrieveRunning still true, which is reported
                // as finished.
                if (task == null)
                    break;
                if (!config.inputs.ContainsKey(task.module))
                {
                    statusManager.UpdateStatus("No task module '" + task.module + "' found.",
                        StatusMessageLevel.Error, IndexStatus.Running);

                    // Tasks for an unknown module are only marked finished; they add nothing to
                    // totalcommits and do not use up maxCycles.
                    taskManager.MarkTaskFinished(task);
                }
                else
                {

                    IInput cInput = config.inputs[task.module];

                    List<NameValueCollection> objectsToInsert=new List<NameValueCollection>();

                    
                    Profiler.StartProc("TaskProcess / retrieveobjects");
                    objectsToInsert.AddRange(cInput.Scan(task.taskString, task.sourceID, ql));
                    Profiler.FinishProc();

                    Profiler.StartProc("TaskProcess / procobjects");

                    foreach (NameValueCollection objInfo in objectsToInsert)
                    {

                        Thread.Sleep(10);

                        // An id that is missing or not a valid integer, such as "abc", leaves
                        // objectID at 0, so the object is inserted as new.
                        int objectID = 0;
                        if (objInfo["id"] != null )
                            if( !int.TryParse(objInfo["id"], out objectID)) objectID=0;

                        // A collection holding only a nonzero id, e.g. {id=42}, removes object 42.
                        // A lone key other than id leaves objectID at 0 and falls through to the
                        // insert.
                        if (objInfo.Keys.Count == 1 && objectID != 0)
                        {
                            dbConnection.RemoveObject(objectID);
                            // already existing
                        }
                        else
                        {
                            // The filters are chained, each receiving the previous result; the
                            // insert, update and indexing below use the last filter's result.
                            NameValueCollection afObjInfo = objInfo;

                            // The filters are chosen from the unfiltered objInfo, not from any
                            // intermediate result.
                            IFilter[] oFilters = filterManager.GetObjectFilter(objInfo);
                            foreach (IFilter af in oFilters)
                            {
                                afObjInfo = af.Filter(afObjInfo);
                            }

                            if (objectID == 0)
                            {
                                // The new row id is written into the filtered collection, so
                                // IndexProperties receives it along with the properties.
                                objectID = dbConnection.Insert("md_objects", afObjInfo);
                                afObjInfo["id"] = objectID.ToString();
                            }
                            else dbConnection.UpdateObject(objectID, afObjInfo);

                               indexBuilder.IndexProperties(afObjInfo);
                        }
                    }

                    // Counts every scanned collection, removals included.
                    totalcommits += objectsToInsert.Count;

                    taskManager.MarkTaskFinished(task);

                    // Commits both stores, objects and finished tasks, roughly every 500 scanned
                    // objects, counted per task, so one large task can push the count well past 500
                    // before a commit. updateView is called asynchronously so the view refreshes
                    // without blocking this thread.
                    if (totalcommits > 500)
                    {
                        dbConnection.CommitTransaction();
                        dbConnection.BeginTransaction();
                        taskManager.CommitTransaction();
                        taskManager.BeginTransaction();
                        if( updateView != null) updateView.BeginInvoke(null,null);
                        totalcommits = 0;
                    }

                    Profiler.FinishProc();
                    Profiler.FinishProc();
                    // Only tasks of known modules reach here. Example: StartLimitedRetrieve(3)
                    // stops after the third such task. A limit of 0 or below never decrements to
                    // 0, so the run then ends only on an empty queue or StopRetrieve.
                    if (maxCycles != null)
                    {
                        if (--maxCycles == 0)
                            break;

                    }

                }
            }

            // Final commit of objects, whichever way the loop ended.
            dbConnection.CommitTransaction();

            internalStateManager.Save();
            taskManager.StoreState();

            if(updateView != null)updateView.BeginInvoke(null, null);

            // retrieveRunning is still true only when the queue ran empty or the cycle limit was
            // reached; StopRetrieve clears it to pause. The status is picked before the reset.
            String istr = retrieveRunning ? "finished" : "paused";
            IndexStatus istatus = retrieveRunning ? IndexStatus.Finished : IndexStatus.Paused;
            retrieveRunning = false;

            statusManager.UpdateStatus( "Index process " + istr + " @ " + DateTime.Now.ToString() + "...",
                StatusMessageLevel.Message, istatus );

        }


        public void StartRetrieve()
        {
            // Clears any limit left from an earlier StartLimitedRetrieve.
            maxCycles = null;
            // Set before Start, so a StopRetrieve right after this call is not lost.
            retrieveRunning = true;
            indexingThread = new Thread(this.RunRetrieve);
            indexingThread.Priority = ThreadPriority.BelowNormal;
            indexingThread.Start();
        }

        /// <summary>
        /// Same as StartRetrieve, but the loop stops after maxcycles tasks of known modules.
        /// </summary>
        public void StartLimitedRetrieve(int maxcycles)
        {
            this.maxCycles = maxcycles;
            retrieveRunning = true;
            indexingThread = new Thread(this.RunRetrieve);
            indexingThread.Priority = ThreadPriority.BelowNormal;
            indexingThread.Start();

        }

        /// <summary>
        /// Returns at once if no thread was started or it was already stopped. The loop checks the
        /// flag only between tasks, so Join waits for the current task, then for the final commit
        /// and state saving.
        /// </summary>
        public void StopRetrieve()
        {
            if (indexingThread == null)
                return;
            retrieveRunning = false;
            indexingThread.Join();
            indexingThread = null;
        }

        /// <summary>
        /// Needs StartRetrieve or StartLimitedRetrieve first; indexingThread is null before that
        /// and after StopRetrieve.
        /// </summary>
        public void WaitUntilFinish()
        {
            indexingThread.Join();
        }

        /// <summary>
        /// False as soon as RunRetrieve resets retrieveRunning, even while the thread is still
        /// sending its last status message.
        /// </summary>
        public bool IsRunning()
        {
            if (indexingThread == null)
                return false;

            // IsAlive also holds while the loop's Sleep calls put the thread in WaitSleepJoin.
            return indexingThread.IsAlive && retrieveRunning;
        }

        /// <summary>
        /// Stops the loop first, so no task is still writing when the inputs shut down and the
        /// three stores are closed.
        /// </summary>
        public void ShutDown()
        {
            StopRetrieve();

            foreach (IInput m in config.inputs.Values)
            {
                m.ShutDown();

            }

            dbConnection.Close();
            taskManager.Close();
            internalStateManager.Close();
            Logger.Write("Backbone shutdown.");
        }

        /// <summary>
        /// Restarts indexing with every data source's LastScan at DateTime.MinValue, which is what
        /// each input's UpdateTasks receives at the start of the new run.
        /// </summary>
        public void UpdateIndex()
        {
            StopRetrieve();
            foreach (DataSource ds in config.datasources)
                ds.LastScan = DateTime.MinValue;
            StartRetrieve();
        }
    }
}
