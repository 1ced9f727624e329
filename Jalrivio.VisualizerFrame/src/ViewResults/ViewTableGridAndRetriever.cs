using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;

using Jalrivio.BackBone;
using Jalrivio.BackBone.Utils;

namespace Jalrivio.VisualizerFrame.ViewResults
{
	#region ViewTable
	#region ViewTableDataGridView
	public class ViewTableDataGridView : DataGridView
	{
		//Drag'n'Drop
		public delegate void VoidDelegate();
		public event VoidDelegate DragBegin;
		public event VoidDelegate ShowContextMenu;

		//Internal stack
		private bool DragEnabled = false;
		/// <summary>
		/// Set by a right press on a row and cleared on MouseUp. While set, moving the mouse adds
		/// rows to the selection.
		/// </summary>
		private bool RSelection = false;	//Wether we're performing a mass row selection with the right mouse button
		private bool ContextShow = false;	//Wether we display a context menu on MouseUp or not.

		#region Public Interface
		/// <summary>
		/// A left press on a row that is already selected skips the base handler, so a multi-row
		/// selection survives the start of a drag. A right press on a row never reaches the base
		/// handler.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			DataGridView.HitTestInfo hit = HitTest(e.X, e.Y);
			if (hit.RowIndex < 0)
			{	//Hit in blank area
				base.OnMouseDown(e);
				return;
			}
			if (e.Button == MouseButtons.Right) {
				ContextShow = true;
				RSelection = true;
				return;
			}

			if (!Rows[hit.RowIndex].Selected)
				base.OnMouseDown(e);
			DragEnabled = true;
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			RSelection = false;
			//If we're pressing the right mouse button over the control, display a context menu.
			if (ContextShow)
			{
				if (ShowContextMenu != null) ShowContextMenu();
				ContextShow = false;
				return;
			}

			DragEnabled = false;
			// The base MouseDown is replayed on release, so a click on an already selected row
			// still updates the selection once no drag began.
			base.OnMouseDown(e);	//HACK: Fixes click deselection issue
			base.OnMouseUp(e);
		}

		//When a row is dragged:
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (DragEnabled)
			{
				if (DragBegin != null) DragBegin();
				DragEnabled = false;
			}

			//Right-drag = invert selection on the entire DataGrid
			if (RSelection)
			{
				// The first move of a right-drag cancels the context menu and clears the old
				// selection, so the drag builds a new one.
				if (ContextShow) {
					foreach (DataGridViewRow row in SelectedRows) {
						row.Selected = false;
					}
					ContextShow = false;
				}

				DataGridView.HitTestInfo hit = HitTest(e.X, e.Y);
				if (hit.RowIndex >= 0)
					Rows[hit.RowIndex].Selected = true;
			}
			base.OnMouseMove(e);
		}
		#endregion
	}
	#endregion

	#region Result Retreival
	public class ViewTableRetriever : BaseRetriever
	{
		//Map of stored object:
		//0: Image icon
		//1-n: Columns
		public override object FormatObject(NameValueCollection nvc)
		{
			// Slot 0 holds the icon and slots 1 through n follow allKeys order, e.g. 3 keys give
			// an array of 4.
			Object[] toReturn = new Object[allKeys.Count + 1];

			toReturn[0] = (cbIconProvider != null) ? cbIconProvider(nvc) : null;

			for (int i = 0; i < allKeys.Count; i++)
			{
				Int64 tLongParse = 0;
				// Values that do not parse as Int64 leave typed columns null rather than showing
				// raw text.
				Boolean parseAsLong = Int64.TryParse(nvc[allKeys[i]], out tLongParse);
				toReturn[i + 1] = null;

				String propType = schema[allKeys[i]]["propertyType"];

				switch (propType)
				{
					case "datetime":
						if (parseAsLong)
							toReturn[i + 1] = new DateTime(tLongParse);
						break;
					case "timespan":
						if (parseAsLong)
							toReturn[i + 1] = TimeSpan.FromSeconds(tLongParse);
						break;
					case "int":
						if (parseAsLong)
							toReturn[i + 1] = tLongParse;
						break;
					default:
						toReturn[i + 1] = nvc[allKeys[i]];
						break;
				}
			}

			return toReturn;
		}

		public ViewTableRetriever(IQuery queryEngine, IRetrieveTarget rvResults, String query, String resTitle, String[] priorKeys) :
			base(queryEngine, rvResults, query, resTitle, priorKeys)
		{
		}
	}
	#endregion
	#endregion
}
