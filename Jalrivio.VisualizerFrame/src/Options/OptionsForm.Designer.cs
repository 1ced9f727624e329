namespace Jalrivio.VisualizerFrame.Options
{
    partial class OptionsForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabStrip tbOptionTabs;
        private System.Windows.Forms.TabStripButton tbGeneral;
        private System.Windows.Forms.TabStripButton tbDataSources;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel optPanelMain;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.optPanelMain = new System.Windows.Forms.Panel();
            this.tbOptionTabs = new System.Windows.Forms.TabStrip();
            this.tbGeneral = new System.Windows.Forms.TabStripButton();
            this.tbDataSources = new System.Windows.Forms.TabStripButton();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tbOptionTabs.SuspendLayout();
            this.SuspendLayout();
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 406);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(413, 43);
            this.panel1.TabIndex = 1;
            this.groupBox1.Controls.Add(this.btnOk);
            this.groupBox1.Controls.Add(this.btnCancel);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(413, 43);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOk.Location = new System.Drawing.Point(213, 16);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(95, 24);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCancel.Location = new System.Drawing.Point(308, 16);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(102, 24);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.optPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optPanelMain.Location = new System.Drawing.Point(0, 25);
            this.optPanelMain.Name = "optPanelMain";
            this.optPanelMain.Size = new System.Drawing.Size(413, 381);
            this.optPanelMain.TabIndex = 2;
            this.tbOptionTabs.FlipButtons = false;
            this.tbOptionTabs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbGeneral,
            this.tbDataSources});
            this.tbOptionTabs.Location = new System.Drawing.Point(0, 0);
            this.tbOptionTabs.Name = "tbOptionTabs";
            this.tbOptionTabs.RenderStyle = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.tbOptionTabs.SelectedTab = this.tbGeneral;
            this.tbOptionTabs.Size = new System.Drawing.Size(413, 25);
            this.tbOptionTabs.TabIndex = 0;
            this.tbOptionTabs.Text = "tabStrip1";
            this.tbOptionTabs.UseVisualStyles = true;
            this.tbGeneral.Checked = true;
            this.tbGeneral.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbGeneral.HotTextColor = System.Drawing.SystemColors.ControlText;
            this.tbGeneral.Image = ((System.Drawing.Image)(resources.GetObject("tbGeneral.Image")));
            this.tbGeneral.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbGeneral.IsSelected = true;
            this.tbGeneral.Margin = new System.Windows.Forms.Padding(0);
            this.tbGeneral.Name = "tbGeneral";
            this.tbGeneral.Padding = new System.Windows.Forms.Padding(0);
            this.tbGeneral.SelectedFont = new System.Drawing.Font("Segoe UI", 9F);
            this.tbGeneral.SelectedTextColor = System.Drawing.SystemColors.ControlText;
            this.tbGeneral.Size = new System.Drawing.Size(60, 25);
            this.tbGeneral.Text = "General...";
            this.tbGeneral.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbGeneral.Click += new System.EventHandler(this.tbGeneral_Click);
            this.tbDataSources.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbDataSources.HotTextColor = System.Drawing.SystemColors.ControlText;
            this.tbDataSources.Image = ((System.Drawing.Image)(resources.GetObject("tbDataSources.Image")));
            this.tbDataSources.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbDataSources.IsSelected = false;
            this.tbDataSources.Margin = new System.Windows.Forms.Padding(0);
            this.tbDataSources.Name = "tbDataSources";
            this.tbDataSources.Padding = new System.Windows.Forms.Padding(0);
            this.tbDataSources.SelectedFont = new System.Drawing.Font("Segoe UI", 9F);
            this.tbDataSources.SelectedTextColor = System.Drawing.SystemColors.ControlText;
            this.tbDataSources.Size = new System.Drawing.Size(87, 25);
            this.tbDataSources.Text = "Data sources...";
            this.tbDataSources.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tbDataSources.Click += new System.EventHandler(this.tbDataSources_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 449);
            this.Controls.Add(this.optPanelMain);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tbOptionTabs);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "OptionsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tbOptionTabs.ResumeLayout(false);
            this.tbOptionTabs.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
