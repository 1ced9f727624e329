/*
 * Builds an XML error report from the session, the version, the exception and the user's comment,
 * and posts it through ProductRequest. Both buttons close the form, and its FormClosed handler
 * ends the process, so sending must finish before Close is called.
 */
using System;
using System.Security;
using System.Text;
using System.Windows.Forms;
using Jalrivio.ProductServices.WebServices;

namespace Jalrivio.ProductServices
{
    /// <summary>
    /// Shown after a crash: shows the error, takes the user's comment and sends both to the
    /// product server. Closing it ends the program.
    /// </summary>
    public partial class ErrorReportingForm : Form
    {
        private ApplicationVersion version = null;
        private string session = null;
        private Exception exception = null;

        public ErrorReportingForm(ApplicationVersion version, string session, Exception exception)
        {
            InitializeComponent();
            this.version = version;
            this.session = session;
            this.exception = exception;
            // The exception must not be null; its ToString includes the type, message and stack
            // trace.
            this.tbError.Text = exception.ToString();
        }

        /// <summary>
        /// Posts an error report with the session, the version ticket, the exception and the
        /// comment.
        /// </summary>
        public void Send(string comment)
        {
            StringBuilder data = new StringBuilder();
            data.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            data.AppendLine("<ErrorReport>");
            data.AppendLine("<ClientSessionID>" + session + "</ClientSessionID>");
            data.Append(version.ToTicket());
            // SecurityElement.Escape replaces characters such as < and & so the exception and
            // comment text can't break the XML structure.
            data.AppendLine("<Exception>" + SecurityElement.Escape(exception.ToString()) + "</Exception>");
            data.AppendLine("<Comment>" + SecurityElement.Escape(comment) + "</Comment>");
            data.AppendLine("</ErrorReport>");
            // The reply text is discarded; only an exception thrown by the post counts as a
            // failure.
            new ProductRequest(RequestType.ErrorReport).GetResponse(data.ToString());
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            try
            {
                Send(tbComment.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("The report could not be sent: " + ex.Message, "Jalrivio", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // This runs whether or not sending succeeded, so the process exits after a failed send
            // too.
            this.Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ErrorReportingForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Environment.Exit(0);
        }
    }
}
