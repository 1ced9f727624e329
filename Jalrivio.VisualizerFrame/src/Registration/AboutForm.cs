/*
 * The constructor fills all three labels once, and the OK button only closes the form.
 */
using System;
using System.Windows.Forms;

namespace Jalrivio.VisualizerFrame.Registration
{
    /// <summary>
    /// Product name, version, and to whom the copy is registered.
    /// </summary>
    public partial class AboutForm : Form
    {
        public AboutForm(string regEmail)
        {
            InitializeComponent();
            this.lblProduct.Text = "Jalrivio Desktop Search";
            // This is the version of the assembly that holds AboutForm.
            this.lblVersion.Text = "Version " + typeof(AboutForm).Assembly.GetName().Version;
            // Only null counts as unregistered, so an empty string shows "Registered to ".
            this.lblRegistration.Text = (regEmail == null) ? "This copy is unregistered." : "Registered to " + regEmail;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
