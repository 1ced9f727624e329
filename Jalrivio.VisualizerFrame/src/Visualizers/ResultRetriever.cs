using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;

using Jalrivio.BackBone;
using Jalrivio.VisualizerFrame.ViewResults;
using Jalrivio.BackBone.Utils;

namespace Jalrivio.VisualizerFrame.Visualizers
{
    /// <summary>
    /// Retrieves and, if needed, formats the results for a specific ResultVisualizer.
    /// Each specific implementation must override Retrieve() and FormatObject(NameValueCollection).
    /// </summary>
    public abstract class ResultRetriever
    {
        /// <summary>
        /// Display runs through this delegate via Invoke so that the view is updated on the thread
        /// that owns the control.
        /// </summary>
        private delegate void DisplayUpdate();

        #region Wrappers

        /// <summary>
        /// When true, the view is redrawn after each formatted item instead of only once at the
        /// end.
        /// </summary>
        internal bool ContinuousUpdate = false;
        /// <summary>
        /// This flag is set from the UI thread and read by the worker thread with no lock, so
        /// cancellation takes effect at the next check.
        /// </summary>
        internal bool Canceled = false;
        internal IQuery queryEngine = null;
        internal Thread retrieverThread = null;
        internal ResultVisualizer rvResults = null;
        internal NameValueCollection[] results = null;
        /// <summary>
        /// A null value means nothing has been retrieved yet, so Start launches a new retrieval; a
        /// non-null value lets Start redisplay without querying again.
        /// </summary>
        internal List<object> Items = null;
        internal string ResultTitle = "Results";

        /// <summary>
        /// This method is supposed to retrieve the data and save it to the "results" variable.
        /// </summary>
        internal abstract void Retrieve();
        
        /// <summary>
        /// After the data is retrieved with Retrieve(), this method is called for each item
        /// to format and transfrom the object into what the data needs. If the information cannot
        /// be adequately displayed, the object should return null, which means the data will
        /// be skipped.
        /// </summary>
        /// <param name="nvc">The raw information from a ready Retrieve()</param>
        /// <returns></returns>
        internal abstract object FormatObject(NameValueCollection nvc);

        /// <summary>
        /// Passes the formatted objects to the locked-in result visualizer to display.
        /// </summary>
        public void Display()
        {
            // A canceled retriever must not overwrite a view that a newer retriever may already
            // own.
            if (Canceled)
                return;

            Profiler.StartProc("updateview");
            string title = ResultTitle;
            // "%s" becomes the raw result count, skipped items included; for example, 12 results
            // with 3 unsupported still give "12 matching images".
            if (title.Contains("%s"))
                title = title.Replace("%s", results.Length.ToString());
            rvResults.UpdateView(title, Items.ToArray());
            Profiler.FinishProc();
        }

        private void StartRetrieve()
        {
            DisplayUpdate display = new DisplayUpdate(Display);

            // Retrieve runs on the worker thread and must fill results before the loop; a null
            // results array would throw here.
            Retrieve();

            Items = new List<object>();
            foreach (NameValueCollection item in results)
            {
                if (Canceled)
                    break;

                object obj = FormatObject(item);
 
                // this means the Result Visualizer does not support this object
                if (obj == null)
                    continue; 

                Items.Add(obj);
                if (ContinuousUpdate)
                {
                    // update the result visualizer
                    rvResults.Invoke(display);
                    // The 50 ms pause after each update gives the UI thread time to repaint and
                    // keeps the worker from flooding it with Invoke calls.
                    System.Threading.Thread.Sleep(50);
                }
            }

            // Items are dropped on cancel so that the next Start retrieves again instead of
            // showing a partial set.
            if (Canceled)
                Items = null;
            else
                rvResults.Invoke(display);
        }

        /// <summary>
        /// Starts the retrieve-display process
        /// </summary>
        public void Start()
        {
            // The view is bound to this retriever before anything else, so it can cancel or
            // replace it.
            rvResults.SetRetriever(this);
            Canceled = false;

            // Cached items are shown at once on the calling thread, with no query.
            if (Items != null)
            {
                // don't retrieve anything, just display it
                Display();
            }
            else
            {
                // if this retriever is active, don't start it again
                if (retrieverThread != null)
                {
                    // A thread that is still running or sleeping between updates is left alone, so
                    // only one retrieval runs per retriever at a time.
                    ThreadState state = retrieverThread.ThreadState;
                    if (state == ThreadState.WaitSleepJoin || state == ThreadState.Running)
                        return;
                }

                // show the "search" results to let the user know we're working
                rvResults.ResetResults("Searching...");
                rvResults.Invalidate();

                // start the thread
                retrieverThread = new Thread(new ThreadStart(StartRetrieve));
                retrieverThread.Start();
            }

        }

        /// <summary>
        /// Retrieves the results again and refreshes the screen.
        /// </summary>
        public void Refresh()
        {
            // Clearing Items forces Start down the retrieval path; a worker still filling them
            // keeps them and shows its results.
            if (retrieverThread != null && retrieverThread.IsAlive)
                return;
            Items = null;
            Start();
        }

        /// <summary>
        /// Cancels the display
        /// </summary>
        public void Cancel()
        {
            Canceled = true;
        }

        #endregion

        /// <summary>
        /// Constructs a ResultRetriever
        /// </summary>
        /// <param name="queryEngine">The backend query engine to use</param>
        /// <param name="rvResults">The locked-in Result Visualizer to use</param>
        /// <param name="resTitle">
        /// The constant-or-dynamic title for the result visualizer.
        /// Use %s for number of items in the result visualizer.
        /// </param>
        public ResultRetriever(IQuery queryEngine, ResultVisualizer rvResults, string resTitle)
        {
            this.queryEngine = queryEngine;
            this.rvResults = rvResults;
            ResultTitle = resTitle;
        }
        
    }

    /// <summary>
    /// Retrieves a search result set. The visualizer that implements this class
    /// formats each result by overriding the FormatObject method.
    /// </summary>
    public abstract class QueryResultRetriever : ResultRetriever
    {
        #region Wrappers
        /// <summary>
        /// Passed as is to the query engine; callers escape user text first.
        /// </summary>
        internal string Query = "";

        internal override void Retrieve()
        {
            Profiler.StartProc("getobjects, query: " + Query);
            results = queryEngine.Query(Query);
            Profiler.FinishProc();
        }
        #endregion

        /// <summary>
        /// Constructs the query retriever
        /// </summary>
        /// <param name="queryEngine">The query engine to use</param>
        /// <param name="rvResults">The exclusive result visualizer</param>
        /// <param name="query">The constant query</param>
        /// <param name="resTitle">The constant / dynamic title for the result visualizer</param>
        public QueryResultRetriever(IQuery queryEngine, ResultVisualizer rvResults, string query, string resTitle)
            : base(queryEngine, rvResults, resTitle)
        {
            Query = query;
        }
    }
        
}
