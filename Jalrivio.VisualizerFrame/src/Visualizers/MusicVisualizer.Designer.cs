namespace Jalrivio.VisualizerFrame.Visualizers
{
    partial class MusicVisualizer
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
            this.lbArtists = new System.Windows.Forms.ExtListBox();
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
            this.splitContainer1.Panel1.Controls.Add(this.lbArtists);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.rvResults);
            this.splitContainer1.Size = new System.Drawing.Size(586, 476);
            this.splitContainer1.SplitterDistance = 179;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.TabStop = false;
            // 
            // lbArtists
            // 
            this.lbArtists.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbArtists.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.lbArtists.FormattingEnabled = true;
            this.lbArtists.Location = new System.Drawing.Point(0, 0);
            this.lbArtists.Name = "lbArtists";
            this.lbArtists.Size = new System.Drawing.Size(179, 476);
            this.lbArtists.TabIndex = 1;
            this.lbArtists.SelectedIndexChanged += new System.EventHandler(this.lbArtists_SelectedIndexChanged);
            // 
            // rvResults
            // 
            this.rvResults.DisplayStyle = Jalrivio.VisualizerFrame.ViewResults.ResultViewer.ViewStyle.Details;
            this.rvResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rvResults.Location = new System.Drawing.Point(0, 0);
            this.rvResults.Name = "rvResults";
            this.rvResults.Size = new System.Drawing.Size(403, 476);
            this.rvResults.TabIndex = 0;
            // 
            // MusicVisualizer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "MusicVisualizer";
            this.Size = new System.Drawing.Size(586, 476);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ExtListBox lbArtists;
        private Jalrivio.VisualizerFrame.ViewResults.ResultViewer rvResults;
    }
}
