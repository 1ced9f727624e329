/*
 * A first-run dialog: the data-sources control edits the given configuration, and Finish returns
 * OK along with the indexing checkbox value.
 */
using System;
using System.Windows.Forms;

using Jalrivio.VisualizerFrame.Options;
using Jalrivio.BackBone.Managers;

namespace Jalrivio.VisualizerFrame
{
    public partial class WelcomeForm : Form
    {
        public bool BeginIndexing = false;

        public WelcomeForm(ConfigurationManager configurationManager)
        {
            InitializeComponent();
            // Cancel is the default, so closing the window any way other than Finish reports
            // Cancel.
            this.DialogResult = DialogResult.Cancel;
            dsControl.InitConfig(configurationManager);
        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            // Read this only after an OK result; otherwise it stays false.
            BeginIndexing = cbStartIndexing.Checked;
            this.Close();
        }
    }
}
