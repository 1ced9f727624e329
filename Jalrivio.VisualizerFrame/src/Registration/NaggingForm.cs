using System;
using System.Windows.Forms;
using Jalrivio.VisualizerFrame.Managers;
using Jalrivio.ProductServices.WebServices;

namespace Jalrivio.VisualizerFrame.Registration
{
    /// <summary>
    /// Tells that the copy is unregistered and takes the registration e-mail and code into the
    /// client options once the product server answers that they are registered. No code is
    /// checked here: the product server's answer decides.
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
            ApplicationVersion current = VersionControl.GetCurrentVersion("beta", typeof(BackBone.BackBone).Assembly);
            current.regemail = tbEmail.Text;
            current.regcode = tbCode.Text;
            ApplicationVersion answer = new VersionControl(this.clientConfig.clientOptions["ClientSession"]).GetLatestVersionInfo(current);
            if (answer == null || !answer.isRegistered)
            {
                MessageBox.Show(answer == null ? "The product server could not be reached. The copy stays unregistered." :
                    "The product server did not accept this e-mail and code. The copy stays unregistered.", "Registration");
                return;
            }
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
