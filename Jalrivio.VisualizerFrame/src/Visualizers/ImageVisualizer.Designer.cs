namespace Jalrivio.VisualizerFrame.Visualizers
{
    partial class ImageVisualizer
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lbAlbums = new System.Windows.Forms.ExtListBox();
            this.rvResults = new Jalrivio.VisualizerFrame.ViewResults.ResultViewer();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lbAlbums);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.rvResults);
            this.splitContainer1.Size = new System.Drawing.Size(586, 476);
            this.splitContainer1.SplitterDistance = 180;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.TabStop = false;
            // 
            // lbAlbums
            // 
            this.lbAlbums.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbAlbums.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.lbAlbums.FormattingEnabled = true;
            this.lbAlbums.Location = new System.Drawing.Point(0, 0);
            this.lbAlbums.Name = "lbAlbums";
            this.lbAlbums.Size = new System.Drawing.Size(180, 476);
            this.lbAlbums.TabIndex = 0;
            this.lbAlbums.SelectedIndexChanged += new System.EventHandler(this.lbAlbums_SelectedIndexChanged);
            // 
            // rvResults
            // 
            this.rvResults.DisplayStyle = Jalrivio.VisualizerFrame.ViewResults.ResultViewer.ViewStyle.Thumbnail;
            this.rvResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rvResults.Location = new System.Drawing.Point(0, 0);
            this.rvResults.Name = "rvResults";
            this.rvResults.Size = new System.Drawing.Size(402, 476);
            this.rvResults.TabIndex = 0;
            // 
            // ImageVisualizer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ImageVisualizer";
            this.Size = new System.Drawing.Size(586, 476);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ExtListBox lbAlbums;
        private Jalrivio.VisualizerFrame.ViewResults.ResultViewer rvResults;
    }
}
