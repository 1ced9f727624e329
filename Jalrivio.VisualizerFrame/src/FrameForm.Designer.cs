using System;
using System.Drawing;
using System.Windows.Forms;

using Jalrivio.VisualizerFrame.Visualizers;

namespace Jalrivio.VisualizerFrame
{
    partial class FrameForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrameForm));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsUpdate = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.niTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.cmTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ShowJalrivioMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.IndexingStatusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmMainMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsIndexingStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.tsOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tsExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mainStrip = new System.Windows.Forms.TabStrip();
            this.MainMenuButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.cbSearchFilter = new System.Windows.Forms.ToolStripTextBox();
            this.tabStripButton1 = new System.Windows.Forms.TabStripButton();
            this.tsUnregistered = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip.SuspendLayout();
            this.cmTray.SuspendLayout();
            this.cmMainMenu.SuspendLayout();
            this.mainStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStatus,
            this.toolStripStatusLabel2,
            this.tsUpdate,
            this.tsUnregistered});
            this.statusStrip.Location = new System.Drawing.Point( 0, 320 );
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size( 613, 22 );
            this.statusStrip.TabIndex = 1;
            this.statusStrip.Text = "statusStrip1";
            // 
            // tsStatus
            // 
            this.tsStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsStatus.Name = "tsStatus";
            this.tsStatus.Size = new System.Drawing.Size( 42, 17 );
            this.tsStatus.Text = "Ready.";
            this.tsStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size( 322, 17 );
            this.toolStripStatusLabel2.Spring = true;
            this.toolStripStatusLabel2.Text = " ";
            // 
            // tsUpdate
            // 
            this.tsUpdate.Image = global::Jalrivio.VisualizerFrame.Properties.Resources.Update;
            this.tsUpdate.IsLink = true;
            this.tsUpdate.Name = "tsUpdate";
            this.tsUpdate.Size = new System.Drawing.Size( 136, 17 );
            this.tsUpdate.Text = "New update available";
            this.tsUpdate.Visible = false;
            this.tsUpdate.Click += new System.EventHandler(this.tsUpdate_Click);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size( 556, 17 );
            this.toolStripStatusLabel1.Spring = true;
            // 
            // pnlMain
            // 
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point( 0, 25 );
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size( 613, 295 );
            this.pnlMain.TabIndex = 2;
            // 
            // niTray
            // 
            this.niTray.ContextMenuStrip = this.cmTray;
            this.niTray.Icon = ((System.Drawing.Icon)(resources.GetObject( "niTray.Icon" )));
            this.niTray.Text = "LanviNex";
            this.niTray.Visible = true;
            this.niTray.MouseClick += new System.Windows.Forms.MouseEventHandler(this.niTray_MouseClick);
            // 
            // cmTray
            // 
            this.cmTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ShowJalrivioMenuItem,
            this.toolStripSeparator2,
            this.IndexingStatusToolStripMenuItem,
            this.ExitToolStripMenuItem});
            this.cmTray.Name = "cmTray";
            this.cmTray.Size = new System.Drawing.Size( 171, 76 );
            // 
            // ShowJalrivioMenuItem
            // 
            this.ShowJalrivioMenuItem.Name = "ShowJalrivioMenuItem";
            this.ShowJalrivioMenuItem.Size = new System.Drawing.Size( 170, 22 );
            this.ShowJalrivioMenuItem.Text = "Show &Jalrivio...";
            this.ShowJalrivioMenuItem.Click += new System.EventHandler(this.ShowJalrivioMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size( 167, 6 );
            // 
            // IndexingStatusToolStripMenuItem
            // 
            this.IndexingStatusToolStripMenuItem.Name = "IndexingStatusToolStripMenuItem";
            this.IndexingStatusToolStripMenuItem.Size = new System.Drawing.Size( 170, 22 );
            this.IndexingStatusToolStripMenuItem.Text = "Indexing &status...";
            this.IndexingStatusToolStripMenuItem.Click += new System.EventHandler(this.IndexingStatusToolStripMenuItem_Click);
            // 
            // ExitToolStripMenuItem
            // 
            this.ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
            this.ExitToolStripMenuItem.Size = new System.Drawing.Size( 170, 22 );
            this.ExitToolStripMenuItem.Text = "E&xit";
            this.ExitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // cmMainMenu
            // 
            this.cmMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsIndexingStatus,
            this.tsOptions,
            this.toolStripSeparator1,
            this.tsHelp,
            this.tsUpdates,
            this.toolStripSeparator3,
            this.tsAbout,
            this.tsExit});
            this.cmMainMenu.Name = "cmMainMenu";
            this.cmMainMenu.Size = new System.Drawing.Size( 182, 148 );
            // 
            // tsIndexingStatus
            // 
            this.tsIndexingStatus.Name = "tsIndexingStatus";
            this.tsIndexingStatus.Size = new System.Drawing.Size( 181, 22 );
            this.tsIndexingStatus.Text = "Indexing &status...";
            this.tsIndexingStatus.Click += new System.EventHandler(this.tsIndexingStatus_Click);
            // 
            // tsOptions
            // 
            this.tsOptions.Image = global::Jalrivio.VisualizerFrame.Properties.Resources.options;
            this.tsOptions.Name = "tsOptions";
            this.tsOptions.Size = new System.Drawing.Size( 181, 22 );
            this.tsOptions.Text = "&Options...";
            this.tsOptions.Click += new System.EventHandler(this.tsOptions_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size( 178, 6 );
            // 
            // tsHelp
            // 
            this.tsHelp.Name = "tsHelp";
            this.tsHelp.Size = new System.Drawing.Size( 181, 22 );
            this.tsHelp.Text = "Online &help...";
            this.tsHelp.Click += new System.EventHandler(this.tsHelp_Click);
            // 
            // tsUpdates
            // 
            this.tsUpdates.Image = global::Jalrivio.VisualizerFrame.Properties.Resources.Update;
            this.tsUpdates.Name = "tsUpdates";
            this.tsUpdates.Size = new System.Drawing.Size( 181, 22 );
            this.tsUpdates.Text = "Search for &updates...";
            this.tsUpdates.Click += new System.EventHandler(this.tsUpdates_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size( 178, 6 );
            // 
            // tsAbout
            // 
            this.tsAbout.Name = "tsAbout";
            this.tsAbout.Size = new System.Drawing.Size( 181, 22 );
            this.tsAbout.Text = "&About...";
            this.tsAbout.Click += new System.EventHandler(this.tsAbout_Click);
            // 
            // tsExit
            // 
            this.tsExit.Image = global::Jalrivio.VisualizerFrame.Properties.Resources.closebutton;
            this.tsExit.Name = "tsExit";
            this.tsExit.Size = new System.Drawing.Size( 181, 22 );
            this.tsExit.Text = "E&xit...";
            this.tsExit.Click += new System.EventHandler(this.tsExit_Click);
            // 
            // mainStrip
            // 
            this.mainStrip.BackgroundImage = ((System.Drawing.Image)(resources.GetObject( "mainStrip.BackgroundImage" )));
            this.mainStrip.FlipButtons = false;
            this.mainStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MainMenuButton,
            this.cbSearchFilter});
            this.mainStrip.Location = new System.Drawing.Point( 0, 0 );
            this.mainStrip.Name = "mainStrip";
            this.mainStrip.RenderStyle = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.mainStrip.SelectedTab = null;
            this.mainStrip.Size = new System.Drawing.Size( 613, 25 );
            this.mainStrip.TabIndex = 0;
            this.mainStrip.Text = "tabStrip1";
            this.mainStrip.UseVisualStyles = true;
            // 
            // MainMenuButton
            // 
            this.MainMenuButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.MainMenuButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.MainMenuButton.Image = global::Jalrivio.VisualizerFrame.Properties.Resources.options;
            this.MainMenuButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.MainMenuButton.Name = "MainMenuButton";
            this.MainMenuButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.MainMenuButton.Size = new System.Drawing.Size( 29, 22 );
            this.MainMenuButton.Text = "&Options";
            this.MainMenuButton.Click += new System.EventHandler(this.MainMenuButton_Click);
            // 
            // cbSearchFilter
            // 
            this.cbSearchFilter.AcceptsTab = true;
            this.cbSearchFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.cbSearchFilter.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic);
            this.cbSearchFilter.ForeColor = System.Drawing.SystemColors.GrayText;
            this.cbSearchFilter.Name = "cbSearchFilter";
            this.cbSearchFilter.Size = new System.Drawing.Size( 150, 25 );
            this.cbSearchFilter.Text = "Quick search";
            this.cbSearchFilter.Leave += new System.EventHandler(this.cbSearchFilter_Leave);
            this.cbSearchFilter.Enter += new System.EventHandler(this.cbSearchFilter_Enter);
            // 
            // tabStripButton1
            // 
            this.tabStripButton1.HotTextColor = System.Drawing.SystemColors.ControlText;
            this.tabStripButton1.IsSelected = false;
            this.tabStripButton1.Margin = new System.Windows.Forms.Padding( 0 );
            this.tabStripButton1.Name = "tabStripButton1";
            this.tabStripButton1.Padding = new System.Windows.Forms.Padding( 0 );
            this.tabStripButton1.SelectedFont = new System.Drawing.Font("Segoe UI", 9F);
            this.tabStripButton1.SelectedTextColor = System.Drawing.SystemColors.ControlText;
            this.tabStripButton1.Size = new System.Drawing.Size( 23, 23 );
            this.tabStripButton1.Text = "tabStripButton1";
            // 
            // tsUnregistered
            // 
            this.tsUnregistered.IsLink = true;
            this.tsUnregistered.Name = "tsUnregistered";
            this.tsUnregistered.Size = new System.Drawing.Size( 103, 17 );
            this.tsUnregistered.Text = "Unregistered copy";
            this.tsUnregistered.Click += new System.EventHandler(this.tsUnregistered_Click);
            // 
            // FrameForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 613, 342 );
            this.Controls.Add( this.pnlMain );
            this.Controls.Add( this.statusStrip );
            this.Controls.Add( this.mainStrip );
            this.Icon = ((System.Drawing.Icon)(resources.GetObject( "$this.Icon" )));
            this.Name = "FrameForm";
            this.Text = "LanviNex (tech preview)";
            this.Activated += new System.EventHandler(this.FrameForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrameForm_FormClosing);
            this.statusStrip.ResumeLayout( false );
            this.statusStrip.PerformLayout();
            this.cmTray.ResumeLayout( false );
            this.cmMainMenu.ResumeLayout( false );
            this.mainStrip.ResumeLayout( false );
            this.mainStrip.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        public class TabButton : TabStripButton
        {
            public Control GetControl()
            {
                return visControl;
            }

            public IVisualizer GetVisualizer()
            {
                return visualizer;
            }

            public Boolean IsValid = false;

            private FrameForm mainForm = null;
            private Control visControl = null;
            private IVisualizer visualizer = null;

            public TabButton(FrameForm mainForm, String title, Image icon, Control control)
                : base(title, icon)
            {
                visControl = control;
                this.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                this.TextImageRelation = TextImageRelation.ImageBeforeText;
                visControl.Dock = DockStyle.Fill;
                this.mainForm = mainForm;

                this.Click += new EventHandler(TabButton_Click);

                visControl.CreateControl();
                IntPtr h = visControl.Handle;
            }

            public TabButton( FrameForm mainForm, IVisualizer visualizer )
                : this(mainForm, visualizer.GetTitle(), visualizer.GetIcon(), visualizer.GetVisualizer())
            {
                this.visualizer = visualizer;
                visControl = visualizer.GetVisualizer();
            }

            private void TabButton_Click(object sender, EventArgs e)
            {
                mainForm.SwitchControl(this);
            }
        }

        private System.Windows.Forms.TabStrip mainStrip;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel tsStatus;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.ContextMenuStrip cmTray;
        private System.Windows.Forms.ToolStripMenuItem ShowJalrivioMenuItem;
        private System.Windows.Forms.ToolStripMenuItem IndexingStatusToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExitToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel tsUpdate;
        public System.Windows.Forms.NotifyIcon niTray;
        public System.Windows.Forms.ToolStripTextBox cbSearchFilter;
        private TabStripButton tabStripButton1;
        private System.Windows.Forms.ContextMenuStrip cmMainMenu;
        private System.Windows.Forms.ToolStripMenuItem tsIndexingStatus;
        private System.Windows.Forms.ToolStripMenuItem tsOptions;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsHelp;
        private System.Windows.Forms.ToolStripMenuItem tsUpdates;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsAbout;
        private System.Windows.Forms.ToolStripMenuItem tsExit;
        private System.Windows.Forms.ToolStripDropDownButton MainMenuButton;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel tsUnregistered;
    }
}
