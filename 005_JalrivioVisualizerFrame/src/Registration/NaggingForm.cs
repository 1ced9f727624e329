using System;
using System.Windows.Forms;
using Jalrivio.VisualizerFrame.Managers;

namespace Jalrivio.VisualizerFrame.Registration
{
    /// <summary>
    /// Tells that the copy is unregistered and takes the registration e-mail and code into the
    /// client options. No code is checked here: the product server's answer decides.
    /// </summary>
    public partial class NaggingForm : Form
    {
        private ClientConfigurationManager clientConfig = null;

        public NaggingForm(ClientConfigurationManager clientConfig)
        {
            InitializeComponent();
            this.clientConfig = clientConfig;
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            this.clientConfig.clientOptions["RegEmail"] = tbEmail.Text;
            this.clientConfig.clientOptions["RegCode"] = tbCode.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnLater_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
