/*
 * Hosts one of three result views in a panel and relays queries, column choices and events to
 * whichever is showing. The constructor builds the views, gives each the shared ViewEvents and
 * attaches the Details view. SetQuery stores the last query, so a later style switch cancels the
 * old view's retrieval and reruns the query on the new one. Views report schema and titles back
 * through ViewEvents callbacks bound in SetEventHandler. UpdateSchema rebuilds the Properties menu
 * from the schema, and clicks on that menu rewrite the column list and push it to all views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Jalrivio.BackBone;

namespace Jalrivio.VisualizerFrame.ViewResults
{
	public partial class ResultViewer : UserControl
	{
		#region Fields

		//Display settings:
		public enum ViewStyle { Details, Tiles, Thumbnail }
		/// <summary>
		/// Null until SetDisplayedColumns runs, and both UpdateSchema and the Properties menu
		/// handler read it, so that call has to come first.
		/// </summary>
		private List<String> displayedColumns = null;
		
		//Current schema & view:
		private Dictionary<String, System.Collections.Specialized.NameValueCollection> cSchema = null;
		private IView currentView = null;

		//Internal storage for views and settings:
		private Dictionary<ViewStyle, IView> views = new Dictionary<ViewStyle, IView>();
		private ViewStyle viewStyle = ViewStyle.Details;
		private ViewEvents viewEvents = new ViewEvents();

		//Query dispatch:
		private IQuery queryEngine = null;
		/// <summary>
		/// Kept so UpdateViewStyle can rerun the query on a newly chosen view; while it is null, a
		/// style switch only swaps controls.
		/// </summary>
		private String cQuery = null;
		private String cqueryTitle = null;
		private String[] cpriorColumns = null;

		#endregion

		#region Properties
		//Display style property
		[Category("Appearance"), Description("Gets or sets the display style for results")]
		public ViewStyle DisplayStyle
		{
			get { return this.viewStyle; }
			set { UpdateViewStyle(value); }
		}

		//Change the current view style
		private void UpdateViewStyle(ViewStyle cStyle)
		{
			// The constructor passes the current style while currentView is still null, so the
			// first call attaches a view instead of returning.
			if (cStyle == this.viewStyle && currentView != null)
				return;

			// Stops the outgoing view's retrieval before its control leaves the panel.
			if (this.currentView != null)
				this.currentView.CancelQuery();

			this.currentView = views[cStyle];
			pnlView.Controls.Clear();

			Control curControl = this.currentView.GetControl();
			pnlView.Controls.Add(curControl);
			curControl.Dock = DockStyle.Fill;

			this.viewStyle = cStyle;

			// For example, switching from Details to Thumbnail after a search makes the thumbnail
			// view start its own retrieval with the same query, title and prior columns.
			if (cQuery != null) {
				this.rvTitle.Text = "Searching...";
				currentView.SetQuery(queryEngine, this.cQuery, this.cqueryTitle, this.cpriorColumns);
			}
		}
		#endregion

		//Setup result view
		public ResultViewer()
		{
			InitializeComponent();
			views[ViewStyle.Details] = new ViewTable();
			views[ViewStyle.Thumbnail] = new ViewThumb();
			// Tiles gets its own ViewTable, a separate instance from the one used for Details.
			views[ViewStyle.Tiles] = new ViewTable();

			foreach (IView evtView in views.Values)
				evtView.SetEventHandler(this.viewEvents);

			UpdateViewStyle(this.viewStyle);
		}
		public void SetEventHandler(ViewEvents events)
		{
			this.viewEvents = events;
			// Binds the callbacks on the passed object, then hands that same object to every view,
			// so their schema and title reports reach this control.
			viewEvents.schemaUpdated = new SchemaUpdatedEventHandler(UpdateSchema);
			viewEvents.titleUpdated = new StringDelegate(SetTitle);
			
			foreach (IView evtView in views.Values)
				evtView.SetEventHandler(this.viewEvents);
		}
		#region Query Dispatch:

		//Dispatch query to subviews (relay)
		public void SetQuery(IQuery queryEngine, String query, String title, String[] priorColumns)
		{
			this.rvTitle.Text = "Searching...";
			this.cQuery = query;
			this.queryEngine = queryEngine;
			this.cqueryTitle = title;
			this.cpriorColumns = priorColumns;
			// Never null here, because the constructor always attaches a view.
			currentView.SetQuery(queryEngine, query, title, priorColumns);
		}

		#endregion

		#region Schema & Title:
		//Update schema (relay)
		private void UpdateSchema(Dictionary<string, System.Collections.Specialized.NameValueCollection> schema)
		{
			// A null schema leaves the existing menu untouched.
			if (schema == null)
				return;
			this.Invalidate();

			this.cSchema = schema;

			List<String> keys = new List<String>(this.cSchema.Keys);

			// The menu is rebuilt from scratch, with one checkable item per schema key, labelled
			// "key: description" and checked when the key is in displayedColumns.
			this.tsColumns.DropDownItems.Clear();
			
			ColumnSettingMenuItem curItem;

			foreach (String key in keys)
			{
				curItem = new ColumnSettingMenuItem();
				curItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
				curItem.Checked = this.displayedColumns.Contains(key);
				curItem.Text = key + ": " + this.cSchema[key]["description"];
				curItem.CheckOnClick = true;
				curItem.columnKey = key;

				this.tsColumns.DropDownItems.Add(curItem);
			}
		}
		public void SetTitle(String title)
		{
			this.rvTitle.Text = title;
			this.Invalidate();
		}
		#endregion

		#region Column Settings

		//Dispatch column data to subviews (relay)
		public void SetDisplayedColumns(String[] cols)
		{
			foreach (IView curView in views.Values)
				curView.SetDisplayedColumns(cols);

			this.displayedColumns = new List<string>(cols);
		}

		//Handle column settings:
		private void tsColumns_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			ColumnSettingMenuItem column = e.ClickedItem as ColumnSettingMenuItem;
			if (column == null)
				return;

			if (column.Checked)
				displayedColumns.Remove(column.columnKey);
			else
				displayedColumns.Add(column.columnKey);
			
			// Every view is updated, so a later switch shows the same column set.
			SetDisplayedColumns(displayedColumns.ToArray());
		}
		#endregion

		/// <summary>
		/// Carries the bare schema key, because the item text also holds the description.
		/// </summary>
		private class ColumnSettingMenuItem : ToolStripMenuItem
		{
			public String columnKey = "";
		}

		#region View settings
		private void tsView_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			foreach (ToolStripMenuItem viewMenuItem in this.tsView.DropDownItems)
			{
				// Leaves exactly the clicked style item checked.
				viewMenuItem.Checked = (e.ClickedItem == viewMenuItem);
			}

			// Matches on menu text, so these strings must stay equal to the designer items' Text.
			switch (e.ClickedItem.Text)
			{
				case "Details":
					// Setting the property goes through UpdateViewStyle, which ignores a
					// reselection of the current style.
					this.DisplayStyle = ViewStyle.Details;
					break;
				case "Tiles":
					this.DisplayStyle = ViewStyle.Tiles;
					break;
				case "Thumbnail":
					this.DisplayStyle = ViewStyle.Thumbnail;
					break;
			}
		}
		#endregion

	}	//ResultViewer class:
}	//Namespace
