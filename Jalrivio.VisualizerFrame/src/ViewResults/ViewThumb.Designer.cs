namespace Jalrivio.VisualizerFrame.ViewResults
{
	partial class ViewThumb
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
			this.ffPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.SuspendLayout();
			// 
			// ffPanel
			// 
			this.ffPanel.AutoScroll = true;
			this.ffPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.ffPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.ffPanel.CausesValidation = false;
			this.ffPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ffPanel.Location = new System.Drawing.Point(0, 0);
			this.ffPanel.Name = "ffPanel";
			this.ffPanel.Size = new System.Drawing.Size(494, 408);
			this.ffPanel.TabIndex = 0;
			// 
			// ViewThumb
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ffPanel);
			this.DoubleBuffered = true;
			this.Name = "ViewThumb";
			this.Size = new System.Drawing.Size(494, 408);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.FlowLayoutPanel ffPanel;
	}
}
