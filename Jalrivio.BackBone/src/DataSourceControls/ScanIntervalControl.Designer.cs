namespace Jalrivio.BackBone.DataSourceControls {
	partial class ScanIntervalControl {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.rbDisabled = new System.Windows.Forms.RadioButton();
			this.rbEnabled = new System.Windows.Forms.RadioButton();
			this.cbInterval = new System.Windows.Forms.TimeSpanComboBox();
			this.SuspendLayout();
			// 
			// rbDisabled
			// 
			this.rbDisabled.AutoSize = true;
			this.rbDisabled.Location = new System.Drawing.Point(4, 4);
			this.rbDisabled.Name = "rbDisabled";
			this.rbDisabled.Size = new System.Drawing.Size(102, 17);
			this.rbDisabled.TabIndex = 3;
			this.rbDisabled.Text = "Disable indexing";
			this.rbDisabled.UseVisualStyleBackColor = true;
			this.rbDisabled.CheckedChanged += new System.EventHandler(this.rbDisabled_CheckedChanged);
			// 
			// rbEnabled
			// 
			this.rbEnabled.AutoSize = true;
			this.rbEnabled.Checked = true;
			this.rbEnabled.Location = new System.Drawing.Point(4, 22);
			this.rbEnabled.Name = "rbEnabled";
			this.rbEnabled.Size = new System.Drawing.Size(129, 17);
			this.rbEnabled.TabIndex = 4;
			this.rbEnabled.TabStop = true;
			this.rbEnabled.Text = "Enable indexing every";
			this.rbEnabled.UseVisualStyleBackColor = true;
			// 
			// cbInterval
			// 
			this.cbInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbInterval.FormattingEnabled = true;
			this.cbInterval.Location = new System.Drawing.Point(139, 21);
			this.cbInterval.Name = "cbInterval";
			this.cbInterval.Size = new System.Drawing.Size(121, 21);
			this.cbInterval.TabIndex = 5;
			this.cbInterval.SelectedIndexChanged += new System.EventHandler(this.cbInterval_SelectedIndexChanged);
			// 
			// ScanIntervalControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cbInterval);
			this.Controls.Add(this.rbEnabled);
			this.Controls.Add(this.rbDisabled);
			this.Name = "ScanIntervalControl";
			this.Size = new System.Drawing.Size(375, 54);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private System.Windows.Forms.RadioButton rbDisabled;
		private System.Windows.Forms.RadioButton rbEnabled;
		private System.Windows.Forms.TimeSpanComboBox cbInterval;
	}

}
