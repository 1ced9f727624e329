/*
 * Shows query results in a read-only, full-row-select grid and turns grid actions back into
 * name/value items for the host's callbacks. SetQuery cancels any running retriever and starts a
 * new one. SetSchema and SetData are the IRetrieveTarget entry points, and GetControl returns this
 * control so a retriever can Invoke them on the UI thread. Each SetData rebuilds every column and
 * row. Rows are object arrays whose first slot feeds the icon column and whose later slots follow
 * the schema key order, so a grid row is mapped back to an item through its id cell.
 * SetEventHandler must come before SetQuery, because the event object is used without checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Jalrivio.BackBone;
using Jalrivio.BackBone.Utils;

namespace Jalrivio.VisualizerFrame.ViewResults
{
	public class ViewTable : UserControl, IView, IRetrieveTarget
	{  
		/// <summary>
		/// Null until SetDisplayedColumns is called. Once a schema is set, UpdateTable reads this
		/// list without a check, so it must be set before data arrives.
		/// </summary>
		List<string> displayedColumns=null;
		/// <summary>
		/// Full schema of the plugin in its latest version
		/// </summary>
		Dictionary<string, NameValueCollection> Schema=null;
		/// <summary>
		/// Rows from the last SetData, each laid out as the icon slot followed by one value per
		/// schema key. ReconstructObjectInfo reads them back.
		/// </summary>
		object[] currentRows=null;
		
		ViewTableRetriever retriever=null;
		
		ViewEvents viewEvents=null;
		
		private ViewTableDataGridView dgvResult;
		private IContainer components = null;
		
		public ViewTable()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			// Drag and context-menu requests come from the custom grid subclass, so they are wired
			// here rather than in the designer code.
			dgvResult.DragBegin+= new ViewTableDataGridView.VoidDelegate(dgvResult_DragBegin);
			dgvResult.ShowContextMenu+= new ViewTableDataGridView.VoidDelegate(dgvResult_ShowContextMenu);
		}
		public void SetEventHandler(ViewEvents events){
			viewEvents=events;
		}
		
		#region background thread worker
		public void SetQuery(IQuery queryEngine, string queryString, string resTitle, string[] priorColumns){
			// Cancelling first sets the old retriever's Canceled flag, so its Display returns
			// early and a late result cannot overwrite the grid.
			if(retriever!=null)retriever.Cancel();
			retriever=new ViewTableRetriever(queryEngine, this, queryString, resTitle, priorColumns);
			retriever.SetIconProvider(viewEvents.iconProvider);
			retriever.Start();
		}
		public void CancelQuery(){
			if(retriever!=null)retriever.Cancel();
		}
		#endregion
		
		#region write methods
		/// <summary>
		/// Set view rows
		/// </summary>
		/// <param name="rows"> set of rows with n+1 entries in each</param>
		/// <param name="title"> Title of the result set </param>
		public void SetData(object[] rows, string title){
			currentRows=rows;
			viewEvents.titleUpdated(title);
			UpdateTable();
		}
		/// <summary>
		/// Clear the rows of the view
		/// </summary>
		public void Clear(){
			dgvResult.Rows.Clear();
		}
		public void SetSchema(Dictionary<string, NameValueCollection> schema, string title){
			this.Schema=schema;
			viewEvents.schemaUpdated(schema);
		}
		#endregion
		#region delegate methods
		public Control GetControl(){
			return this;
		}
		public void SetDisplayedColumns(string[] cols){
			displayedColumns=new List<string>(cols);
			// With no columns built yet, only the list is kept. UpdateTable applies it when it
			// creates the columns.
			if(dgvResult.Columns.Count==0)return;
			foreach(DataGridViewColumn col in dgvResult.Columns){
				// The icon column has no header text, so it is skipped here and stays visible.
				if(col is DataGridViewImageColumn)continue;
				col.Visible=displayedColumns.Contains(col.HeaderText);
			}
		}
		#endregion
		public void UpdateTable(){
			// Columns are rebuilt from scratch on each call. With no schema yet, the grid is left
			// without columns.
			dgvResult.Columns.Clear();
			if(Schema==null)return;
			DataGridViewImageColumn iconCol=new DataGridViewImageColumn();
			iconCol.ImageLayout=DataGridViewImageCellLayout.Stretch;
			iconCol.AutoSizeMode=DataGridViewAutoSizeColumnMode.None;
			// Makes the icon column as wide as a row is tall, so stretched icons are square: 18 by
			// 18 with the designer's row height.
			iconCol.Width=dgvResult.RowTemplate.Height;
			iconCol.DefaultCellStyle.BackColor=dgvResult.DefaultCellStyle.BackColor;
			iconCol.DefaultCellStyle.ForeColor=dgvResult.DefaultCellStyle.BackColor;
			dgvResult.Columns.Add(iconCol);
			foreach(string key in Schema.Keys){
				DataGridViewColumn col=new DataGridViewTextBoxColumn();
				// The schema's propertyType picks the format. datetime uses the universal sortable
				// pattern "u". int is right-aligned with "N0", so 1234567 shows as 1,234,567 in an
				// en-US culture.
				if(Schema[key]["propertyType"]=="datetime"){
					col.DefaultCellStyle.Format="u";
				}else if(Schema[key]["propertyType"]=="int"){
					col.DefaultCellStyle.Alignment=DataGridViewContentAlignment.MiddleRight;
					col.DefaultCellStyle.Format="N0";
				}else{
					col.DefaultCellStyle.Format="";
				}
				col.Visible=displayedColumns.Contains(key);
				col.HeaderText=key;
				dgvResult.Columns.Add(col);
			}
			dgvResult.Rows.Clear();
			// Each stored row must be an object[]; a row of another type throws here.
			foreach(object[] row in currentRows){
				dgvResult.Rows.Add(row);
			}
		}
		/// <summary>
		/// Scans the stored rows in order and rebuilds a collection for each row whose id was asked
		/// for, stopping once all are found. Slot 0 holds the icon, so keys [name, id] give idPos 1
		/// and the id is read from row[2]. The ids must be boxed longs, and values that are not
		/// strings become null through the as-cast.
		/// </summary>
		private NameValueCollection[] ReconstructObjectInfo(long[] idList){
			List<NameValueCollection> nvcList=new List<NameValueCollection>();
			List<string> keyList=new List<string>(Schema.Keys);
			List<long> requiredIdList=new List<long>(idList);
			int idPos=keyList.IndexOf("id");
			object[] row=null;
			for(int i=0;i<currentRows.Length;i++){
				row=currentRows[i] as object[];
				long thisRowId=(long)row[idPos+1];
				if(requiredIdList.Contains(thisRowId)){
					NameValueCollection nvc=new NameValueCollection();
					for(int j=0;j<keyList.Count;j++){
						nvc[keyList[j]]=row[j+1] as string;
					}
					nvcList.Add(nvc);
					requiredIdList.Remove(thisRowId);
					if(requiredIdList.Count==0)break;
				}
			}
			return nvcList.ToArray();
		}
		private NameValueCollection[] GetSelectedItems(){
			List<string> keyList=new List<string>(Schema.Keys);
			int idPos=keyList.IndexOf("id");
			List<long> ids=new List<long>();
			foreach(DataGridViewRow row in dgvResult.SelectedRows){
				long curId=(long)row.Cells[idPos+1].Value; // first columns is the hidden image cell
				ids.Add(curId);
			}
			return ReconstructObjectInfo(ids.ToArray());
		}
		private NameValueCollection GetCurrentItem(){
			if(dgvResult.CurrentRow==null)return null;
			int rowIndex=dgvResult.CurrentRow.Index;
			if(rowIndex<0)return null;
			List<string> keyList=new List<string>(Schema.Keys);
			int idPos=keyList.IndexOf("id");
			long curId=(long)dgvResult.Rows[rowIndex].Cells[idPos+1].Value; // first columns is the hidden image cell
			NameValueCollection[] t=ReconstructObjectInfo(new long[]{curId});
			// An id not found in the stored rows gives an empty array, and so null.
			if(t.Length==0)return null;
			return t[0];
		}
		
	#region event handlers
		void dgvResult_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// A double-click on the column header arrives with RowIndex -1.
			if(e.RowIndex==-1)return;
			if(viewEvents.itemLaunched==null)return;
			NameValueCollection dict=GetCurrentItem();
			string title=dict.HumanReadableNameValueCollection();
			viewEvents.itemLaunched(dict);
		}
		void dgvResult_DragBegin()
		{
			if(viewEvents.itemDrag==null)return;
			NameValueCollection[] items=GetSelectedItems();
			viewEvents.itemDrag(items, dgvResult);
		}
		void dgvResult_ShowContextMenu(){
			if(viewEvents.itemContextMenu==null)return;
			NameValueCollection[] items=GetSelectedItems();
			viewEvents.itemContextMenu(items, Control.MousePosition);
		}
		void dgvResult_KeyDown(object sender, KeyEventArgs e)
		{
		 	// Return launches the current item, Apps opens the context menu for the selection, and
		 	// Tab gives focus back through viewUnfocus. SuppressKeyPress keeps the grid from also
		 	// acting on the key, such as moving to the next row on Return.
		 	if(e.KeyCode==Keys.Return){
		 		viewEvents.itemLaunched(GetCurrentItem());
				e.SuppressKeyPress=true;
		 	}else if(e.KeyCode==Keys.Apps){	//Windows context menu key
		 		dgvResult_ShowContextMenu();
		 		e.SuppressKeyPress=true;
		 	}else if(e.KeyCode==Keys.Tab){
		 		viewEvents.viewUnfocus();
		 		e.SuppressKeyPress=true;
		 	}
		}
	#endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			dgvResult = new ViewTableDataGridView();
			((System.ComponentModel.ISupportInitialize)(dgvResult)).BeginInit();
			this.SuspendLayout();
			//
			// dgvResult
			//
			dgvResult.AllowUserToAddRows = false;
			dgvResult.AllowUserToDeleteRows = false;
			dgvResult.AllowUserToResizeRows = false;
			dgvResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dgvResult.BorderStyle = BorderStyle.None;
			dgvResult.CellBorderStyle = DataGridViewCellBorderStyle.SingleVertical;
			dgvResult.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			dgvResult.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgvResult.Dock = DockStyle.Fill;
			dgvResult.Location = new Point(0, 0);
			dgvResult.Name = "dgvResult";
			dgvResult.ReadOnly = true;
			dgvResult.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			dgvResult.RowHeadersVisible = false;
			dgvResult.RowHeadersWidth = 10;
			dgvResult.RowTemplate.Height = 18;
			dgvResult.ScrollBars = ScrollBars.Vertical;
			dgvResult.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dgvResult.Size = new Size(466, 353);
			dgvResult.TabIndex = 1;
			dgvResult.CellDoubleClick+= new DataGridViewCellEventHandler(dgvResult_CellDoubleClick);
			dgvResult.KeyDown+= new KeyEventHandler(dgvResult_KeyDown);
			//
			// ViewTable
			//
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(dgvResult);
			this.Name = "ViewTable";
			this.Size = new Size(466, 353);
			((System.ComponentModel.ISupportInitialize)(dgvResult)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
