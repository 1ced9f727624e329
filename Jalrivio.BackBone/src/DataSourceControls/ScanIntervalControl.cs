/*
 * User control that binds two radio buttons and an interval combo box to a DataSource, writing
 * each change straight into it; SetDataSource must be called before any handler fires, since ds
 * starts null.
 */
using System;
using System.Windows.Forms;
using Jalrivio.BackBone.Input;

namespace Jalrivio.BackBone.DataSourceControls {
	public partial class ScanIntervalControl : UserControl {

		public void SetDataSource(DataSource ds) {
			// Assigned first because setting Checked just below can raise
			// rbDisabled_CheckedChanged, which dereferences ds.
			this.ds = ds;
			rbEnabled.Checked = ds.Enabled;
			TimeSpan[] options = new TimeSpan[] { new TimeSpan(0, 1, 0), new TimeSpan(0, 5, 0), new TimeSpan(0, 30, 0), new TimeSpan(1, 0, 0), new TimeSpan(8, 0, 0), new TimeSpan(24, 0, 0), new TimeSpan(48, 0, 0) };
			cbInterval.SetValues(options, this.ds.ScanInterval);
		}

		private DataSource ds = null;

		public ScanIntervalControl() {
			InitializeComponent();
		}

		private void rbDisabled_CheckedChanged(object sender, EventArgs e) {
			ds.Enabled = rbEnabled.Checked;
		}

		private void cbInterval_SelectedIndexChanged(object sender, EventArgs e) {
			ds.ScanInterval = cbInterval.TimeSpanValue;
		}
	}
}
