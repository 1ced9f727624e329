namespace Jalrivio.VisualizerFrame
{
    partial class WelcomeForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomeForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbStartIndexing = new System.Windows.Forms.CheckBox();
            this.btnFinish = new System.Windows.Forms.Button();
            this.dsControl = new Jalrivio.VisualizerFrame.Options.DataSourcesControl();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(209, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "Welcome to LanviNex!\r\nPlease select the folders you wish to index:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 368);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(237, 26);
            this.label2.TabIndex = 2;
            this.label2.Text = "You can change these settings later by using the\r\nOptions \\ Data Sources menu.";
            // 
            // cbStartIndexing
            // 
            this.cbStartIndexing.AutoSize = true;
            this.cbStartIndexing.Checked = true;
            this.cbStartIndexing.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbStartIndexing.Location = new System.Drawing.Point(12, 401);
            this.cbStartIndexing.Name = "cbStartIndexing";
            this.cbStartIndexing.Size = new System.Drawing.Size(113, 17);
            this.cbStartIndexing.TabIndex = 3;
            this.cbStartIndexing.Text = "Start indexing now";
            this.cbStartIndexing.UseVisualStyleBackColor = true;
            // 
            // btnFinish
            // 
            this.btnFinish.Location = new System.Drawing.Point(267, 397);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(75, 23);
            this.btnFinish.TabIndex = 4;
            this.btnFinish.Text = "Finish";
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // dsControl
            // 
            this.dsControl.Location = new System.Drawing.Point(12, 55);
            this.dsControl.Name = "dsControl";
            this.dsControl.Size = new System.Drawing.Size(330, 306);
            this.dsControl.TabIndex = 1;
            // 
            // WelcomeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 425);
            this.Controls.Add(this.btnFinish);
            this.Controls.Add(this.cbStartIndexing);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dsControl);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WelcomeForm";
            this.Text = "Welcome!";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private Jalrivio.VisualizerFrame.Options.DataSourcesControl dsControl;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cbStartIndexing;
        private System.Windows.Forms.Button btnFinish;
    }
}
