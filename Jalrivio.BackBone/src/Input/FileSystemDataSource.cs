/*
 * Data source for a local directory with a 48-hour scan interval when built from a path.
 * ModifyDataSource edits a copy in FileSystemDataSourceUI and copies the settings back only when
 * the dialog returns OK.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using Jalrivio.BackBone.DataSourceControls;

namespace Jalrivio.BackBone.Input {
	[Serializable]
	public class FileSystemDataSource : DataSource {
		public FileSystemDataSource(string innervalue, bool enabled) {
			this.scanInterval = new TimeSpan(48, 0, 0);
			this.innervalue = innervalue;
			this.enabled = enabled;
		}

		public override string ToString() {
			// Disabled sources get a "dont index: " prefix.
			return (this.enabled ? "" : "dont index: ") + this.innervalue;
		}

		/// <summary>
		/// Keeps the base class's two-hour default rather than 48 hours.
		/// </summary>
		public FileSystemDataSource() { }

		public override bool ModifyDataSource() {
			// The dialog works on a copy because the interval control writes into its object
			// immediately, so Cancel leaves this source untouched.
			using(FileSystemDataSourceUI fsUI = new FileSystemDataSourceUI((Copy() as FileSystemDataSource))) {
				if(fsUI.ShowDialog() == DialogResult.OK) {
					// A changed directory resets LastScan to tick zero, so the new location counts
					// as never scanned.
					if(this.InnerValue != fsUI.fds.InnerValue)
						this.LastScan = new DateTime(0);
					this.Enabled = fsUI.fds.Enabled;
					this.InnerValue = fsUI.fds.InnerValue;
					this.ScanInterval = fsUI.fds.ScanInterval;
					return true;
				} else
					return false;
			}
		}

		public override string Description { get { return "Local directory"; } }
		public override Icon DisplayIcon { get { return Properties.Resources.Folder; } }

		public FileSystemDataSource(XmlNode node)
			: base(node) {
		}
	}
}
