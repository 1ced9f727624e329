/*
 * Dialog that edits a FileSystemDataSource's directory and scan settings. The constructor loads
 * the directory text and hands the source to the scan-interval control. Each text edit re-runs
 * validation, which enables or disables OK. OK writes the normalized path back into the source
 * before closing, and the caller reads the result through the public fds field after ShowDialog
 * returns.
 */
using Jalrivio.BackBone.Input;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Jalrivio.BackBone.DataSourceControls {
	public partial class FileSystemDataSourceUI : Form {
		public FileSystemDataSource fds = null;

		public FileSystemDataSourceUI(FileSystemDataSource fds) {
			InitializeComponent();
			this.fds = fds;
			// An empty inner value shows c:\ instead.
			this.tbDirectory.Text = fds.InnerValue == "" ? "c:\\" : fds.InnerValue;
			this.scInterval.SetDataSource(fds);
			// Starts as Cancel so that closing the window any way other than OK reports Cancel.
			this.DialogResult = DialogResult.Cancel;
		}

		private void btnBrowse_Click(object sender, EventArgs e) {
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			fbd.Description = "Select the folder to index:";
			fbd.ShowNewFolderButton = false;
			fbd.RootFolder = Environment.SpecialFolder.MyComputer;
			fbd.SelectedPath = tbDirectory.Text;
			DialogResult dr = fbd.ShowDialog();
			if(dr != DialogResult.OK) return;
			// Forward slashes become backslashes and a trailing backslash is added, so "D:/data"
			// gives "D:\data\"; btnOk_Click applies the same normalization to typed text.
			string path = fbd.SelectedPath.Replace("/", "\\");
			if(!path.EndsWith("\\"))
				path += "\\";
			this.tbDirectory.Text = path;
		}

		private void btnCancel_Click(object sender, EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void btnOk_Click(object sender, EventArgs e) {
			this.DialogResult = DialogResult.OK;
			string path = tbDirectory.Text.Replace("/", "\\");
			if(!path.EndsWith("\\"))
				path += "\\";
			// Only OK writes InnerValue here, while the scan-interval control writes Enabled and
			// ScanInterval into the same object as soon as the user changes them.
			fds.InnerValue = path;
			this.Close();
		}

		/// <summary>
		/// Runs on every text change, so OK stays disabled while the text is empty or names no
		/// existing directory; passing an empty message clears the error icon.
		/// </summary>
		private void Directory_Validation() {
			if(this.tbDirectory.Text == "") {
				this.dsError.SetError(this.tbDirectory, "Please select location");
				btnOk.Enabled = false;
			} else if(!Directory.Exists(this.tbDirectory.Text)) {
				this.dsError.SetError(this.tbDirectory, "Invalid location");
				btnOk.Enabled = false;
			} else {
				this.dsError.SetError(this.tbDirectory, "");
				btnOk.Enabled = true;
			}
		}

		private void tbDirectory_Validating(object sender, CancelEventArgs e) {
			Directory_Validation();
		}

		private void tbDirectory_TextChanged(object sender, EventArgs e) {
			Directory_Validation();
		}

		private void FileSystemDataSourceUI_Shown(object sender, EventArgs e) {
			this.tbDirectory.Focus();
		}
	}
}
