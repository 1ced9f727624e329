/*
 * Displays indexing status messages and lets the user start or pause indexing. UpdateStatus is
 * registered as a status displayer and moves each call onto the form's thread. It then logs the
 * line and updates the state label and button. The button asks EmbedServerManager whether indexing
 * is running to decide which action to take.
 */
using System;
using System.Windows.Forms;
using Jalrivio.BackBone;
using Jalrivio.VisualizerFrame.Managers;

namespace Jalrivio.VisualizerFrame
{
    /// <summary>
    /// Shows the indexing status messages as they arrive, the index state, and a button that
    /// starts or pauses indexing. Closing it only hides it.
    /// </summary>
    public partial class StatusForm : Form
    {
        private EmbedServerManager serverMan = null;

        public StatusForm(FrameForm mainForm, EmbedServerManager serverMan)
        {
            InitializeComponent();
            this.Owner = mainForm;
            this.serverMan = serverMan;
        }

        /// <summary>
        /// Called from the server's threads; the form is updated on its own thread.
        /// </summary>
        public void UpdateStatus(string statusString, StatusMessageLevel statusMessageLevel, IndexStatus indexStatus)
        {
            if (this.InvokeRequired)
            {
                // This queues the same method on the form's thread without blocking the server
                // thread; on re-entry InvokeRequired is false.
                this.BeginInvoke(new UpdateStatus(UpdateStatus), statusString, statusMessageLevel, indexStatus);
                return;
            }
            lbStatus.Items.Add((statusMessageLevel == StatusMessageLevel.Message ? "" : statusMessageLevel + ": ") + statusString);
            lbStatus.TopIndex = lbStatus.Items.Count - 1;
            ShowIndexStatus(indexStatus);
        }

        private void ShowIndexStatus(IndexStatus indexStatus)
        {
            switch (indexStatus)
            {
                case IndexStatus.Running: lblState.Text = "Indexing..."; break;
                case IndexStatus.Paused: lblState.Text = "Indexing paused."; break;
                case IndexStatus.Finished: lblState.Text = "Index up to date."; break;
            }
            // Every state except Running shows the start label, and a state the switch doesn't
            // name leaves the state label unchanged.
            btnIndex.Text = (indexStatus == IndexStatus.Running) ? "Pause indexing" : "Start indexing";
        }

        private void btnIndex_Click(object sender, EventArgs e)
        {
            if (serverMan.IsRunning())
                serverMan.Pause();
            else
                serverMan.Start();
        }

        private void StatusForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user becomes a hide; closes caused by the owner or by system
            // shutdown go through, so exit isn't blocked.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            this.Hide();
        }
    }
}
