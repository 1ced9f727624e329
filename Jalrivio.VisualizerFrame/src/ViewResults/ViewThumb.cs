using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Jalrivio.BackBone;
using System.Collections.Specialized;
using Jalrivio.BackBone.Utils;


namespace Jalrivio.VisualizerFrame.ViewResults
{
	#region Thumbnail
	public partial class ViewThumb : UserControl, IView, IRetrieveTarget
	{
		private List<String> displayedColumns = new List<String>();
		/// <summary>
		/// Holds ResultThumbImage controls built by the retriever, which UpdateView adds to the
		/// panel.
		/// </summary>
		private Object[] Items = null;

		//Property is only valid when not drawing results...
		private int _activeImageIndex = 0;
		private ViewThumbRetriever retriever = null;
		private ViewEvents viewEvents = null;

		public ViewThumb()
		{
			InitializeComponent();
		}

		public int GetImageIndex(ResultThumbImage cImage)
		{
			if (ffPanel.Controls.Contains(cImage))
				return ffPanel.Controls.IndexOf(cImage);
			return -1;
		}
		//Returns the number of columns in the line
		public int FlowLineLength()
		{
			// Counts the leading controls that share the first control's Y coordinate, i.e. how
			// many thumbnails fit in one flow row. Up and Down step by this many.
			if (ffPanel.Controls.Count == 0)
				return 0;

			int toReturn = 0;
			int yCoordRef = ffPanel.Controls[0].Location.Y;
			for (int i = 0; i < ffPanel.Controls.Count; i++)
			{
				if (ffPanel.Controls[i].Location.Y != yCoordRef)
					break;
				toReturn++;
			}
			return toReturn;
		}

		public int ActiveImageIndex
		{
			get {
				// The index can go stale after the panel is cleared or shrinks, so it falls back
				// to 0 here.
				if (_activeImageIndex >= ffPanel.Controls.Count)
					_activeImageIndex = 0;
				return _activeImageIndex;
			}
			set {
				if (ffPanel.Controls.Count == 0)
					return;

				//If we over/under flow the auto-corrector, reset back to 0
				value %= ffPanel.Controls.Count;
				value = value < 0 ? ffPanel.Controls.Count + value : value;

				//Set new as active:
				ResultThumbImage cImage = this.ActiveImage;

				// The previously active image is cleared before the new one is marked, so at most
				// one thumbnail shows as active.
				cImage.IsActive = false;

				cImage = (ResultThumbImage)ffPanel.Controls[value];
				cImage.IsActive = true;
				cImage.Focus();

				_activeImageIndex = value;
			}
		}
		public ResultThumbImage ActiveImage
		{
			get
			{
				if (ffPanel.Controls.Count == 0)
					return null;
				return (ResultThumbImage)ffPanel.Controls[this.ActiveImageIndex];
			}
			set
			{
				if (ffPanel.Controls.Contains(value))
					this.ActiveImageIndex = ffPanel.Controls.IndexOf(value);
			}
		}
		//Handle our keyboard interaction, hijacking arrow keys
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Right) { this.ActiveImageIndex++; return true; }
			if (keyData == Keys.Left) { this.ActiveImageIndex--; return true; }
			if (keyData == Keys.Up) { this.ActiveImageIndex -= this.FlowLineLength(); return true; }
			if (keyData == Keys.Down) { this.ActiveImageIndex += this.FlowLineLength(); return true; }

			// Unlike the other keys, Apps falls through to the base handler. With no images,
			// ActiveImage is null, and Apps and Return do nothing here.
			if (keyData == Keys.Apps && this.ActiveImage != null) { viewEvents.itemContextMenu(new NameValueCollection[] { this.ActiveImage.objData }, this.ActiveImage.PointToScreen(new Point(10, 10))); }
			if (keyData == Keys.Return && this.ActiveImage != null) { viewEvents.itemLaunched(this.ActiveImage.objData); return true; }
			if (keyData == Keys.Tab) { viewEvents.viewUnfocus(); return true; }
			return base.ProcessCmdKey(ref msg, keyData);
		}
		#region IView members
		public void SetEventHandler(ViewEvents events)
		{
			this.viewEvents = events;
		}
		public void SetSchema(Dictionary<string, NameValueCollection> schema, string title)
		{
			viewEvents.schemaUpdated(schema);
		}
		public void SetData(Object[] Items, string title)
		{
			this.Items = Items;
			viewEvents.titleUpdated(title);

			this.UpdateView();
		}
		public void SetDisplayedColumns(string[] cols)
		{
			this.displayedColumns.Clear();
			this.displayedColumns.AddRange(cols);
			this.Invalidate();
		}
		public void Clear()
		{
			// Thumbnails are disposed with their bitmaps; disposing also takes them off the panel.
			for (int i = this.ffPanel.Controls.Count - 1; i >= 0; i--)
				this.ffPanel.Controls[i].Dispose();
			this.ffPanel.Controls.Clear();
		}
		public Control GetControl()
		{
			return this;
		}
		public void SetQuery(IQuery queryEngine, String queryString, String resTitle, String[] priorColumns)
		{
			if (retriever != null)
				retriever.Cancel();

			this.Clear();

			retriever = new ViewThumbRetriever(queryEngine, this, queryString, resTitle, priorColumns);
			retriever.SetIconProvider(viewEvents.iconProvider);

			retriever.Start();
		}
		public void CancelQuery()
		{
			if (retriever != null)
				retriever.Cancel();
		}
		#endregion
		private void UpdateView()
		{
			// Any panel control that is not in the new Items set is removed. The index steps back
			// after RemoveAt because the later controls shift down.
			List<Object> listItems = new List<object>(Items);
			//Remove items which aren't in the list:
			for (int i = 0; i < ffPanel.Controls.Count; i++)
			{
				if (!listItems.Contains(this.ffPanel.Controls[i]))	//Not really an incremental update...
				{
					ffPanel.Controls[i].Dispose();	// also removes it from the panel
					i--;
				}
			}
			//Add prefetched results to panel
			ResultThumbImage image;
			foreach (Object item in Items)
			{
				image = (ResultThumbImage)item;
				if (!ffPanel.Controls.Contains(image))
				{
					// Handlers are attached only when the control is first added, so an image that
					// persists across updates is not subscribed twice.
					image.MouseDoubleClick += new MouseEventHandler(thumbImage_MouseDoubleClick);
					image.MouseClick += new MouseEventHandler(thumbImage_MouseClick);
					ffPanel.Controls.Add(image);
				}
			}
		}

		void thumbImage_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Launches the active image, which the MouseClick handler has already set to the
			// clicked image.
			viewEvents.itemLaunched(ActiveImage.objData);
		}
		void thumbImage_MouseClick(object sender, MouseEventArgs e)
		{
			this.ActiveImage = (ResultThumbImage)sender;
			
			if (e.Button == MouseButtons.Right)
				viewEvents.itemContextMenu(new NameValueCollection[] { this.ActiveImage.objData }, MousePosition);
		}
	}
	#endregion

	#region Thumbnail Retreival
	public class ViewThumbRetriever : BaseRetriever
	{
		//Add an image from the specified filename and data element to the internal documents collection
		private ResultThumbImage AddImage(String filename, NameValueCollection objData)
		{
			Image toAppend = null;
			Profiler.StartProc("ImageLoad");

			try
			{	//Workaround for GDI+ image loader (raises an exception where a CLR one wouldn't)
				toAppend = Image.FromFile(filename);
			}
			catch (System.Exception)
			{
				// When the file does not load as an image, the file's icon is used instead. This
				// throws if no icon provider was set.
				Icon systemIcon = cbIconProvider(objData);
				toAppend = (systemIcon != null) ? systemIcon.ToBitmap() : null;
			}

			Profiler.FinishProc();
			if (toAppend == null)
				return null;

			// 8-bit indexed images are dropped, so those results show no thumbnail.
			if (toAppend.PixelFormat == PixelFormat.Format8bppIndexed)
			{
				toAppend.Dispose();
				return null;	//Workaround for GDI+ image bug
			}

			ResultThumbImage rThumb = new ResultThumbImage(toAppend);
			rThumb.objData = objData;
			rThumb.Width = 128;
			rThumb.Height = 128;

			return rThumb;
		}

		//Override default behavior by adding an image to current results
		public override object FormatObject(NameValueCollection nvc)
		{
			// Builds the path as drive letter, colon, directory and file name, e.g. "C" + ":" +
			// "\docs" + "\" + "a.jpg".
			String filename = nvc["drivelabel"] + ":" + nvc["directory"] + "\\" + nvc["filename"];

			ResultThumbImage toReturn = AddImage(filename, nvc);
			return toReturn;
		}

		public ViewThumbRetriever(IQuery queryEngine, IRetrieveTarget rvResults, String query, String resTitle, String[] priorKeys) :
			base(queryEngine, rvResults, query, resTitle, priorKeys)
		{
			// ContinuousUpdate is set here but not in ViewTableRetriever, so only the thumbnail
			// view enables it.
			ContinuousUpdate = true;
		}
	}
	#endregion
}
