using System;
using System.IO;
using System.Windows.Forms;
using Jalrivio.ProductServices.WebServices;

namespace Jalrivio.ProductServices
{
    /// <summary>
    /// Shows the installed and the newest version and downloads the newest one's package. The
    /// result is OK only once the package is written to a local file (nextVersion.LocalLocation).
    /// </summary>
    public partial class UpdateForm : Form
    {
        public VersionControl versionControl = null;
        public ApplicationVersion nextVersion = null;
        private UpdateFailure updateFailure = null;

        public UpdateForm(string clientSID, ApplicationVersion current, ApplicationVersion next)
        {
            InitializeComponent();
            this.versionControl = new VersionControl(clientSID);
            this.updateFailure = new UpdateFailure(ShowFailure);
            this.nextVersion = next;
            // With no known version the form asks the product server itself.
            if (this.nextVersion == null)
                this.nextVersion = this.versionControl.GetLatestVersionInfo(current);

            this.lblCurrent.Text = "Installed version: " + current.Version;
            if (this.nextVersion == null)
            {
                this.lblNewest.Text = "The update server could not be reached.";
                this.btnDownload.Enabled = false;
            }
            else if (!this.nextVersion.IsNewer(current))
            {
                this.lblNewest.Text = "Newest version: " + this.nextVersion.Version + " (installed)";
                this.btnDownload.Enabled = false;
            }
            else
                this.lblNewest.Text = "Newest version: " + this.nextVersion.Version;
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Fetches the package and writes it to a local file; a failure is shown to the user.
        /// </summary>
        public bool Download()
        {
            byte[] package = this.versionControl.GetPackage(this.nextVersion);
            if (package == null)
            {
                this.updateFailure("The update package could not be downloaded.", "Jalrivio Update");
                return false;
            }
            string localFile = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(this.nextVersion.Location).LocalPath));
            File.WriteAllBytes(localFile, package);
            this.nextVersion.LocalLocation = localFile;
            return true;
        }

        private void ShowFailure(string error, string title)
        {
            MessageBox.Show(error, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            if (!Download())
                return;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
