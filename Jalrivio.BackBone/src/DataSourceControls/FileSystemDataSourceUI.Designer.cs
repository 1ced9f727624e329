namespace Jalrivio.BackBone.DataSourceControls {
	partial class FileSystemDataSourceUI {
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.tbDirectory = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.dsError = new System.Windows.Forms.ErrorProvider(this.components);
			this.scInterval = new Jalrivio.BackBone.DataSourceControls.ScanIntervalControl();
			((System.ComponentModel.ISupportInitialize)(this.dsError)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(172, 124);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(253, 124);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(174, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Please select the directory to index:";
			// 
			// tbDirectory
			// 
			this.tbDirectory.Location = new System.Drawing.Point(15, 25);
			this.tbDirectory.Name = "tbDirectory";
			this.tbDirectory.Size = new System.Drawing.Size(212, 20);
			this.tbDirectory.TabIndex = 4;
			this.tbDirectory.Text = "c:\\";
			this.tbDirectory.TextChanged += new System.EventHandler(this.tbDirectory_TextChanged);
			this.tbDirectory.Validating += new System.ComponentModel.CancelEventHandler(this.tbDirectory_Validating);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(250, 23);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(75, 23);
			this.btnBrowse.TabIndex = 5;
			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// dsError
			// 
			this.dsError.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.dsError.ContainerControl = this;
			// 
			// scInterval
			// 
			this.scInterval.Location = new System.Drawing.Point(15, 70);
			this.scInterval.Name = "scInterval";
			this.scInterval.Size = new System.Drawing.Size(313, 48);
			this.scInterval.TabIndex = 0;
			// 
			// FileSystemDataSourceUI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(337, 159);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.tbDirectory);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.scInterval);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FileSystemDataSourceUI";
			this.Text = "Local directory";
			this.Shown += new System.EventHandler(this.FileSystemDataSourceUI_Shown);
			((System.ComponentModel.ISupportInitialize)(this.dsError)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private ScanIntervalControl scInterval;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbDirectory;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.ErrorProvider dsError;
	}
}
