using Jalrivio.BackBone;
using Jalrivio.BackBone.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;

namespace Jalrivio.VisualizerFrame.ViewResults
{
	/// <summary>
	/// Runs one query on a worker thread. It builds the schema from the first raw row, turns each
	/// row into an item with FormatObject, and hands the items to the target on its UI thread.
	/// </summary>
	public abstract class BaseRetriever
	{
		private delegate void VoidDelegate();
		
		internal Thread retrieverThread = null;
		
		internal bool ContinuousUpdate = false;
		internal bool Canceled = false;
		internal IQuery queryEngine = null;
		internal IRetrieveTarget rvResults = null;
		private string ResultTitle = null;
		internal System.Collections.Specialized.NameValueCollection[] results = null;//contains raw data
		internal string Query = null;
		
		internal List<object> Items = null; //contains processed data
		
		internal List<string> priorKeys = null;
		internal Dictionary<string, NameValueCollection> schema = null; //only valid keys found in result set
		internal List<string> allKeys = null;//only valid keyed in result set
		
		internal IconProvider cbIconProvider = null;
		
		
		public BaseRetriever(IQuery queryEngine, IRetrieveTarget rvResults, string query, string resTitle, string[] priorKeys)
		{
			this.queryEngine=queryEngine;
			this.rvResults=rvResults;
			Query=query;
			ResultTitle=resTitle;
			this.priorKeys=new List<string>(priorKeys);
		}
		
		//These methods are invoked over the raw data to make sense of them, "result organizer"
		private void StartRetrieve()
		{
			VoidDelegate d=new VoidDelegate(Display);
			results=GetObjects();
			Items=new List<object>();
			foreach(NameValueCollection nvc in results){
				if(Canceled){break;}
				// The schema is fixed from the first row's keys only, so keys that appear only in
				// later rows get no column.
				if(allKeys==null){
					SetSchema(nvc);
				}
				object result=FormatObject(nvc);
				// Rows for which FormatObject returns null are skipped.
				if(result==null)continue;
				Items.Add(result);
				// With ContinuousUpdate the view is redrawn after every item, with a 50 ms pause
				// between redraws. Invoke blocks until Display returns on the UI thread.
				if(ContinuousUpdate){
					rvResults.GetControl().Invoke(d);
					Thread.Sleep(50);
				}
			}
			// Clearing Items on cancel makes a later Start query again instead of showing a
			// partial list.
			if(Canceled){
				Items=null;
				return;
			}
			rvResults.GetControl().Invoke(d);
		}
		/// <summary>
		/// Fetch raw data
		/// </summary>
		/// <returns></returns>
		public NameValueCollection[] GetObjects(){
			NameValueCollection[] arr=null;
			Profiler.StartProc(@"getobjects, query: " + Query);
			arr=queryEngine.Query(Query);
			Profiler.FinishProc();
			return arr;
		}
		/// <summary>
		/// Adjust schema to keys of query results
		/// </summary>
		internal void SetSchema(NameValueCollection nvc){
			Dictionary<string, NameValueCollection> schema=queryEngine.GetSchema();
			List<string> resultKeys=new List<string>(nvc.AllKeys);
			allKeys=new List<string>();
			Dictionary<string, NameValueCollection> tSchema=new Dictionary<string, NameValueCollection>();
			// Prior keys keep their given order and need only be in the engine schema, not in this
			// row. The remaining keys follow in schema order and only if the row has them.
			// Example: prior name,size; schema name,id,size,date; row id,name,date gives
			// name,size,id,date.
			foreach(string key in priorKeys){
				//first add the prior keys in the correct positions
				if(schema.ContainsKey(key)){
					//we found the property in the plugin's previous schema design
					tSchema[key]=schema[key];
					allKeys.Add(key);
				}
			}
			foreach(string key in schema.Keys){
				//add all other keys
				if(tSchema.ContainsKey(key)==false && resultKeys.Contains(key)){
					//if it is not yet added to tSchema and it is in the result of the query
					//then add it to tSchema
					tSchema[key]=schema[key];
					allKeys.Add(key);
					
				}
			}
			// Views read Schema.Keys as the column order, so tSchema is filled in the same order
			// as allKeys.
			this.schema=tSchema;
			VoidDelegate uiDele=new VoidDelegate(UpdateSchema);
			rvResults.GetControl().Invoke(uiDele);
		}
		private void UpdateSchema()
		{
			string title=ResultTitle;
			// "%s" becomes the raw result count, not the number of formatted items. For example,
			// "Found %s" with 12 results gives "Found 12".
			if(title.Contains("%s"))title=title.Replace("%s", results.Length.ToString());
			rvResults.SetSchema(schema, title);
		}
		public abstract object FormatObject(NameValueCollection nvc);
		
		/// <summary>
		/// Instruct the view area to display new data
		/// </summary>
		private void Display(){
			// A Display queued before Cancel does nothing.
			if(Canceled)return;
			string title=ResultTitle;
			if(title.Contains("%s"))title=title.Replace("%s", results.Length.ToString());
			Profiler.StartProc(@"updateview");
			rvResults.SetData(Items.ToArray(), title);
			Profiler.FinishProc();
		}
		
		public void SetIconProvider(IconProvider provider){
			cbIconProvider=provider;
		}
		
		public void Start(){
			// A finished run is shown again from Items without querying, and a worker that is
			// still running or sleeping is left alone.
			Canceled=false;
			if(Items!=null){//we already found the result, just update the view
				Display();
				return;
			}
			if(retrieverThread!=null){
				ThreadState s=retrieverThread.ThreadState;
				if(s==ThreadState.WaitSleepJoin||s==ThreadState.Running)return;
			}
			retrieverThread=new Thread(StartRetrieve);
			retrieverThread.Start();
		}
		public void Cancel(){
			// Canceled is set first, so the worker also stops at its next check. An aborted worker
			// leaves a partial list, which is dropped so a later Start queries again.
			Canceled=true;
			if(retrieverThread!=null){
				ThreadState s=retrieverThread.ThreadState;
				if(s==ThreadState.WaitSleepJoin||s==ThreadState.Running){
					retrieverThread.Abort();
					Items=null;
				}
			}
		}
	}
	
	/// <summary>
	/// Uses each raw collection unchanged as the item.
	/// </summary>
	public class SimpleRetriever: BaseRetriever{
		public override object FormatObject(NameValueCollection nvc){
			return nvc;
		}
		public SimpleRetriever(IQuery queryEngine, IRetrieveTarget rvResults, string query, string resTitle, string[] priorKeys):base(queryEngine, rvResults, query, resTitle, priorKeys){}
	}
}
