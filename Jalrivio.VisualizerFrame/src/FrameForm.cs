/*
 * Hosts a set of visualizer views as tabs on a tab strip, shows the selected view's control in the
 * main panel and sends one shared quick-search string to whichever view is active. InitVisualizers
 * must run before anything else: it restores each visualizer's saved state, initializes it with
 * the query engine, wraps it in a TabButton and selects the first tab. SwitchControl swaps the
 * single control held by the panel, tracked in focusControl, and refreshes a view's quick access
 * list only when its tab is marked invalid. Closing only hides the window while a tray icon
 * exists, and menu, tray and status items forward to mainControl.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

using Jalrivio.VisualizerFrame.Visualizers;
using Jalrivio.BackBone;
using Jalrivio.BackBone.Managers;
using Jalrivio.BackBone.Utils;
using Jalrivio.PlatformUtils;
using Jalrivio.ProductServices.WebServices;

using Jalrivio.VisualizerFrame.Registration;

namespace Jalrivio.VisualizerFrame
{
    public partial class FrameForm : Form
    {
        /// <summary>
        /// Holds the text last typed in the search box; the empty string means no search, and the
        /// gray "Quick search" prompt is never stored here.
        /// </summary>
        private String SearchString
        {
            get { return _searchString; }
            set { _searchString = value; }
        }
        private String _searchString = "";

        /// <summary>
        /// Stays null until InitVisualizers runs, and every menu handler that reaches mainControl
        /// depends on that call.
        /// </summary>
        private MainControl mainControl = null;
        private List<IVisualizer> visualizers = new List<IVisualizer>();
        private List<TabButton> tabButtons = new List<TabButton>();
        /// <summary>
        /// The control now hosted in pnlMain; the active tab is found by matching each button's
        /// control against this reference.
        /// </summary>
        private Control focusControl = null;
        private ApplicationVersion appNextVersion = null;

        /// <summary>
        /// Read and cleared by FrameForm_Activated to decide which dialog, if any, the first
        /// activation opens.
        /// </summary>
        public Boolean FirstTimeShow = true;
        public Boolean FirstTimeStart = false;

        public FrameForm()
        {
            InitializeComponent();
        }

        public void InitVisualizers( MainControl mainControl, IVisualizer[] visualizers, IQuery queryEngine )
        {
            Profiler.StartProc("init visualizers");

            this.mainControl = mainControl;
            // Both lists are cleared, and the old tab buttons leave the strip, so a repeat call
            // replaces the views rather than appending to them.
            this.visualizers.Clear();
            foreach (TabButton oldButton in this.tabButtons)
                this.mainStrip.Items.Remove(oldButton);
            this.tabButtons.Clear();

            this.visualizers.AddRange(visualizers);

            foreach (IVisualizer vis in visualizers)
            {
                // Saved state is looked up by the visualizer's full type name, and the preserver
                // delegate lets local settings pull fresh state from the visualizer later.
                NameValueCollection[] state = mainControl.localSettings.GetInternalState(vis.GetType().FullName);
                mainControl.localSettings.RegisterInternalStatePreserve(vis, new InternalStateManager.InternalStatePreserver(vis.GetInternalState));

                // Initialization comes first because the TabButton constructor asks the visualizer
                // for its title, icon and control.
                vis.InitVisualizer(state, queryEngine);
                TabButton tb = new TabButton(this, vis);
                this.mainStrip.Items.Add(tb);
                tabButtons.Add(tb);
            }

            // With no visualizers, no tab is selected and the panel stays empty.
            if (tabButtons.Count > 0)
            {
                SwitchControl(tabButtons[0]);
            }

            Profiler.FinishProc();
        }
        public void SwitchControl( TabButton tabButton )
        {
            this.mainStrip.SelectedTab = tabButton;
            this.SuspendLayout();

            // The previous control is removed so the panel holds exactly one docked view at a
            // time.
            if (focusControl != null)
            {
                pnlMain.Controls.Remove(focusControl);
            }
            pnlMain.Controls.Add(tabButton.GetControl());
            focusControl = tabButton.GetControl();

            this.ResumeLayout(false);
            this.PerformLayout();
            this.Focus();

            IVisualizer vis = tabButton.GetVisualizer();

            // Refreshing is lazy: a view's list is rebuilt only on its first display or after
            // RefreshViews marked it stale.
            if ( !tabButton.IsValid )
            {
                vis.RefreshQuickAccessList();
                tabButton.IsValid = true;
            }

            // A non-empty search is reapplied so the newly shown view matches the filter already
            // typed.
            if (vis != null && SearchString != "")
            {
                vis.SetQuickSearch(SearchString);
            }
        }
        /// <summary>
        /// Matches by reference; when no tab holds the visualizer, the current view is left as it
        /// is.
        /// </summary>
        public void SwitchControl(IVisualizer visualizer)
        {
            foreach (TabButton tb in tabButtons)
            {
                if (tb.GetVisualizer() == visualizer)
                {
                    SwitchControl(tb);
                    break;
                }
            }
        }
        /// <summary>
        /// Marks every tab stale but refreshes only the visible one now; the others refresh when
        /// SwitchControl next shows them.
        /// </summary>
        public void RefreshViews()
        {
            foreach (TabButton tb in tabButtons)
            {
                tb.IsValid = false;
            }

            TabButton activeTab = tabButtons.Find((TabButton btn) => btn.GetControl() == focusControl);
            if (activeTab == null) return;

            activeTab.GetVisualizer().RefreshQuickAccessList();
            activeTab.IsValid = true;
        }
        private void cbSearchFilter_Enter(object sender, EventArgs e)
        {
            cbSearchFilter.Text = SearchString;
            cbSearchFilter.ForeColor = SystemColors.WindowText;
            cbSearchFilter.Font = new Font(cbSearchFilter.Font, FontStyle.Regular);
            // The handler is attached only while the box has focus, so writing the stored text or
            // the prompt never counts as typing.
            cbSearchFilter.TextChanged += new EventHandler(cbSearchFilter_TextChanged);
        }
        private void cbSearchFilter_Leave(object sender, EventArgs e)
        {
            // Detaching before the prompt is written keeps "Quick search" out of SearchString.
            cbSearchFilter.TextChanged -= new EventHandler(cbSearchFilter_TextChanged);
            if (SearchString == "")
            {
                cbSearchFilter.ForeColor = SystemColors.GrayText;
                cbSearchFilter.Font = new Font(cbSearchFilter.Font, FontStyle.Italic);
                cbSearchFilter.Text = "Quick search";
            }
        }
        private void ApplySearch()
        {
            TabButton activeTab = tabButtons.Find((TabButton btn) => btn.GetControl() == focusControl);
            int i = tabButtons.IndexOf(activeTab);
            IVisualizer vis = tabButtons[i].GetVisualizer();

            if (vis == null) return;
            vis.SetQuickSearch(SearchString);
        }
        /// <summary>
        /// Each keystroke updates the search string and filters the active view at once.
        /// </summary>
        private void cbSearchFilter_TextChanged(object sender, EventArgs e)
        {
            SearchString = cbSearchFilter.Text;
            ApplySearch();
        }
        private void btnSearch_Click(object sender, EventArgs e)
        {
            ApplySearch();
        }
        /// <summary>
        /// While a tray icon exists the close is cancelled and the window is hidden, so only
        /// mainControl.ShutDown ends the program.
        /// </summary>
        private void FrameForm_FormClosing( object sender, FormClosingEventArgs e )
        {
            if (this.niTray == null) return;
            e.Cancel = true;
            this.Hide();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Modifier bits are stripped one at a time so kd is left with the bare key code.
            int kd = (int)keyData;

            bool ctrl = ((kd & (int)Keys.Control) == (int)Keys.Control);
            if (ctrl) kd -= (int)Keys.Control;
            bool shift = ((kd & (int)Keys.Shift) == (int)Keys.Shift);
            if (shift) kd -= (int)Keys.Shift;
            bool alt = ((kd & (int)Keys.Alt) == (int)Keys.Alt);
            if (alt) kd -= (int)Keys.Alt;

            if (kd == (int)Keys.Tab && ctrl )
            {
                int rotation = 1;
                if (shift)
                {
                    rotation = -1;
                }

                TabButton activeTab = tabButtons.Find((TabButton btn) => btn.GetControl() == focusControl);
                int i = tabButtons.IndexOf(activeTab);
                // Ctrl+Tab steps forward and Ctrl+Shift+Tab back, wrapping: with 3 tabs and index
                // 0, going back gives (0 - 1) % 3 = -1, corrected to 3 + (-1) = 2; going forward
                // from 2 gives 3 % 3 = 0.
                i = (i + rotation) % tabButtons.Count;
                if (i < 0) i = tabButtons.Count + i;
                SwitchControl(tabButtons[i]);
                
                return true;
            }
            else
            {
                if (kd == (int)Keys.Tab)
                {
                    // Plain Tab from the search box moves focus into the active view's list, and
                    // normal Tab handling still runs afterwards.
                    if (cbSearchFilter.Focused)
                    {
                        TabButton activeTab = tabButtons.Find((TabButton btn) => btn.GetControl() == focusControl);
                        activeTab.GetVisualizer().FocusQuickAccessList();
                    }
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        private void FocusWindow()
        {
            // A minimized window is restored first, since showing and activating it would leave it
            // minimized.
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;

            base.Show();
            this.Activate();
        }

        private void niTray_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.FocusWindow();
            }
        }

        private void ShowJalrivioMenuItem_Click(object sender, EventArgs e)
        {
            FocusWindow();
        }

        private void IndexingStatusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mainControl.ShowStatus();
        }

        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mainControl.ShutDown( true );
        }

        public void TriggerUpdate( ApplicationVersion nextVersion)
        {
            this.tsUpdate.Visible = true;
            // The version is kept for tsUpdate_Click, which ignores clicks until one has been
            // stored.
            this.appNextVersion = nextVersion;
        }

        private void tsUpdate_Click(object sender, EventArgs e)
        {
            if (appNextVersion == null) return;
            mainControl.ShowUpdateForm(appNextVersion);
        }

        private void FrameForm_Activated(object sender, EventArgs e)
        {
            // The very first start shows the welcome form and skips the registration check for
            // that activation.
            if (FirstTimeStart)
            {
                FirstTimeStart = false;
                this.mainControl.ShowWelcomeForm();
            }
            else
            {
                this.tsUnregistered.Visible = !IsRegistered();
                if (FirstTimeShow && !IsRegistered())
                {
                    FirstTimeShow = false;
                    // The reminder opens only on the first activation, for an unregistered copy
                    // more than 14 days past the install date: 15 days opens it, 14 does not.
                    if (( DateTime.Now - PlatformDispatcher.GetUtils().GetInstallDate()).Days > 14)
                    {
                        this.tsUnregistered_Click(null, null);
                    }
                }
                FirstTimeShow = false;
            }
        }

        private void MainMenuButton_Click(object sender, EventArgs e)
        {
            // Places the menu 10 pixels inside the form's right edge and 4 pixels above the
            // panel's top, just under the tab strip.
            Point mainFormLoc = this.pnlMain.PointToScreen(new Point(0, 0));
            cmMainMenu.Show(new Point(Location.X + this.Width - cmMainMenu.Width - 10, mainFormLoc.Y - 4));
        }

        private void tsIndexingStatus_Click(object sender, EventArgs e)
        {
            mainControl.ShowStatus();
        }

        private void tsOptions_Click(object sender, EventArgs e)
        {
            mainControl.ShowOptions();
        }

        private void tsHelp_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.desktopsearch.example/");
        }

        private void tsUpdates_Click(object sender, EventArgs e)
        {
            mainControl.ShowUpdateForm(null);
        }

        private void tsAbout_Click(object sender, EventArgs e)
        {
            AboutForm af = new AboutForm(mainControl.clientConf.clientOptions["RegEmail"]);
            af.ShowDialog();
        }

        private void tsExit_Click(object sender, EventArgs e)
        {
            mainControl.ShutDown(true);
        }

        private void tsUnregistered_Click(object sender, EventArgs e)
        {
            NaggingForm nf = new NaggingForm(mainControl.clientConf);
            DialogResult result = nf.ShowDialog();
            // Only an OK result hides the unregistered label; any other result leaves it shown.
            if (result == DialogResult.OK)
                this.tsUnregistered.Visible = false;
        }

        public void TriggerUnregistered()
        {
            this.tsUnregistered.Visible = true;
        }

        public Boolean IsRegistered()
        {
            // Any non-null RegEmail option counts as registered, whatever its value.
            if (mainControl.clientConf.clientOptions["RegEmail"] != null)
                return true;
            return false;
        }
    }
}
