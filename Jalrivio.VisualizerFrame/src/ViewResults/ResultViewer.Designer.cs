namespace Jalrivio.VisualizerFrame.ViewResults
{
	partial class ResultViewer
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultViewer));
			this.tsMain = new System.Windows.Forms.ToolStrip();
			this.rvTitle = new System.Windows.Forms.ToolStripLabel();
			this.tsColumns = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsView = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsmViewDetails = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmViewTiles = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmViewThumbnail = new System.Windows.Forms.ToolStripMenuItem();
			this.pnlView = new System.Windows.Forms.Panel();
			this.tsMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// tsMain
			// 
			this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.rvTitle,
			this.tsColumns,
			this.tsView});
			this.tsMain.Location = new System.Drawing.Point(0, 0);
			this.tsMain.Name = "tsMain";
			this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tsMain.Size = new System.Drawing.Size(446, 25);
			this.tsMain.TabIndex = 1;
			this.tsMain.Text = "toolStrip1";
			// 
			// rvTitle
			// 
			this.rvTitle.Name = "rvTitle";
			this.rvTitle.Size = new System.Drawing.Size(59, 22);
			this.rvTitle.Text = "No query.";
			// 
			// tsColumns
			// 
			this.tsColumns.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tsColumns.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsColumns.Image = ((System.Drawing.Image)(resources.GetObject("tsColumns.Image")));
			this.tsColumns.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsColumns.Name = "tsColumns";
			this.tsColumns.Size = new System.Drawing.Size(73, 22);
			this.tsColumns.Text = "Properties";
			this.tsColumns.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsColumns_DropDownItemClicked);
			// 
			// tsView
			// 
			this.tsView.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tsView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmViewDetails,
			this.tsmViewTiles,
			this.tsmViewThumbnail});
			this.tsView.Image = ((System.Drawing.Image)(resources.GetObject("tsView.Image")));
			this.tsView.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsView.Name = "tsView";
			this.tsView.Size = new System.Drawing.Size(45, 22);
			this.tsView.Text = "View";
			this.tsView.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsView_DropDownItemClicked);
			// 
			// tsmViewDetails
			// 
			this.tsmViewDetails.Checked = true;
			this.tsmViewDetails.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tsmViewDetails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsmViewDetails.Name = "tsmViewDetails";
			this.tsmViewDetails.Size = new System.Drawing.Size(132, 22);
			this.tsmViewDetails.Text = "Details";
			// 
			// tsmViewTiles
			// 
			this.tsmViewTiles.Name = "tsmViewTiles";
			this.tsmViewTiles.Size = new System.Drawing.Size(132, 22);
			this.tsmViewTiles.Text = "Tiles";
			// 
			// tsmViewThumbnail
			// 
			this.tsmViewThumbnail.Name = "tsmViewThumbnail";
			this.tsmViewThumbnail.Size = new System.Drawing.Size(132, 22);
			this.tsmViewThumbnail.Text = "Thumbnail";
			// 
			// pnlView
			// 
			this.pnlView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlView.Location = new System.Drawing.Point(3, 28);
			this.pnlView.Name = "pnlView";
			this.pnlView.Size = new System.Drawing.Size(440, 222);
			this.pnlView.TabIndex = 2;
			// 
			// ResultViewer
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.pnlView);
			this.Controls.Add(this.tsMain);
			this.Name = "ResultViewer";
			this.Size = new System.Drawing.Size(446, 250);
			this.tsMain.ResumeLayout(false);
			this.tsMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ToolStrip tsMain;
		private System.Windows.Forms.ToolStripLabel rvTitle;
		private System.Windows.Forms.ToolStripDropDownButton tsView;
		private System.Windows.Forms.ToolStripMenuItem tsmViewDetails;
		private System.Windows.Forms.ToolStripMenuItem tsmViewTiles;
		private System.Windows.Forms.Panel pnlView;
		private System.Windows.Forms.ToolStripDropDownButton tsColumns;
		private System.Windows.Forms.ToolStripMenuItem tsmViewThumbnail;
	}
}
