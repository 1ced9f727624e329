/*
 * Options dialog that hosts the general and data sources pages in one panel and switches between
 * them from a tab strip. Both pages are built once in the constructor, so edits survive tab
 * switches. Ok copies the general page into clientConfig and saves both configurations, while data
 * source edits already live in serverConfig.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Jalrivio.BackBone.Input;
using Jalrivio.BackBone.Managers;
using Jalrivio.VisualizerFrame.Managers;
using Jalrivio.BackBone;
using Jalrivio.PlatformUtils;
namespace Jalrivio.VisualizerFrame.Options
{
    public partial class OptionsForm : Form
    {
        private ConfigurationManager serverConfig = null;
        public ClientConfigurationManager clientConfig = null;

        private GeneralOptionsControl ctrlGeneral = null;
        private DataSourcesControl ctrlDataSources = null;
        Control focusControl = null;
        public OptionsForm(ConfigurationManager serverConfig, ClientConfigurationManager clientConfig)
        {
            InitializeComponent();
            this.serverConfig = serverConfig;
            this.clientConfig = clientConfig;

            ctrlGeneral = new GeneralOptionsControl(this.clientConfig);
            ctrlDataSources = new DataSourcesControl(this.serverConfig);
            tbOptionTabs.SelectedTab = tbGeneral;
            SwitchControl(ctrlGeneral);
        }
        /// <summary>
        /// The current page is removed before the new one is added, so the panel holds one page at
        /// a time; layout is suspended so the swap is laid out in one pass.
        /// </summary>
        public void SwitchControl(Control ctrl)
        {
            this.SuspendLayout();
            if (focusControl != null)
            {
                optPanelMain.Controls.Remove(focusControl);
            }
            optPanelMain.Controls.Add(ctrl);
            focusControl = ctrl;
            focusControl.Dock = DockStyle.Fill;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private void tbDataSources_Click(object sender, EventArgs e)
        {
            SwitchControl(ctrlDataSources);
        }

        private void tbGeneral_Click(object sender, EventArgs e)
        {
            SwitchControl(ctrlGeneral);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // SaveOptions must run before clientConfig.Save so that what gets saved holds the
            // page's current values.
            ctrlGeneral.SaveOptions();
            clientConfig.Save();
            serverConfig.Save();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel saves nothing, though data source edits already made to the in-memory
            // serverConfig stay there.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
