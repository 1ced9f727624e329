/*
 * Sets up and drives the desktop frame. The constructor loads the client settings, creates the
 * main form and the status form, gives the embedded server manager its main configuration, and
 * wires the update service's callbacks back onto the main form's UI thread. One shared
 * ClientConfigurationManager holds the client options. The update callbacks, the options dialog
 * and the update dialog all change it, and the Save calls in ShutDown and ShowOptions write it to
 * disk. The options and welcome dialogs end by calling UpdateServerManager, then start the server
 * again if it was running, or if the user asked it to start.
 */
using System;
using System.Collections.Generic;
using Jalrivio.BackBone;
using Jalrivio.BackBone.Managers;
using Jalrivio.VisualizerFrame.Managers;
using Jalrivio.ProductServices;
using Jalrivio.ProductServices.WebServices;
using Jalrivio.PlatformUtils;
using System.Reflection;
using System.Windows.Forms;

namespace Jalrivio.VisualizerFrame
{
    public class MainControl
    {
        /// <summary>
        /// Owns the embedded server; it receives each new configuration through UpdateServerManager
        /// and is shut down last in ShutDown.
        /// </summary>
        EmbedServerManager serverMan = null;
        public ClientConfigurationManager clientConf = null;
        public InternalStateManager localSettings = null;
        IQuery queryEngine = null;

        /// <summary>
        /// Resolved against the binaries root in UpdateServerManager and ShowWelcomeForm, whereas
        /// ClientConfigurationManager resolves the client file under the data root.
        /// </summary>
        string mainConfigFile = "conf/Jalrivio.config.xml";
        string clientConfigFile = "conf/Jalrivio.client.xml";

        StatusForm statusForm = null;
        public FrameForm mainForm = null;

        public MainControl()
        {
            this.clientConf = new ClientConfigurationManager(clientConfigFile);

            // NameValueCollection yields null when the option is absent.
            string clientSid = this.clientConf.clientOptions["ClientSession"];

            this.mainForm = new FrameForm();
            this.mainForm.CreateControl();
            // Reading Handle forces the main window's handle to exist, which Invoke and
            // BeginInvoke in the callbacks below need.
            IntPtr mainFormHandle = this.mainForm.Handle;

            // Initialize server manager, backbone components
            System.IO.Directory.SetCurrentDirectory(clientConf.AppDataRoot);

            // From here on, relative paths resolve under the data root set just above; the client
            // configuration was already loaded through its own absolute path.
            this.serverMan = new EmbedServerManager();
            this.statusForm = new StatusForm(mainForm, this.serverMan);
            // CreateGraphics needs a window handle, so the status form gets its handle before
            // UpdateServerManager hands its UpdateStatus method to the server manager.
            this.statusForm.CreateGraphics().Dispose();
            this.statusForm.CreateControl();

            // Must follow the creation of the server manager, the status form and the main form,
            // since it uses all three.
            this.UpdateServerManager();

            // Built from the data directory that the server manager reports once it has a
            // configuration; localsettings.sqlite below lives in the same directory.
            this.queryEngine = new Jalrivio.BackBone.BackBoneQuery(this.serverMan.GetAppDataDirectory());

            ApplicationVersion appv = VersionControl.GetCurrentVersion("beta", typeof(BackBone.BackBone).Assembly);
            appv.regemail = this.clientConf.clientOptions["RegEmail"];
            appv.regcode = this.clientConf.clientOptions["RegCode"];
            // 7200, handed to UpdateService as the check interval.
            int checkInterval = 2 * 3600; // 2 hr.
            Jalrivio.ProductServices.UpdateService.UpdateAvailable updateAvailable = delegate(ApplicationVersion nextVersion)
            {
                Jalrivio.ProductServices.UpdateService.UpdateAvailable invoker = this.mainForm.TriggerUpdate;
                // Invoke runs TriggerUpdate on the main form's UI thread and blocks the calling
                // thread until it returns.
                this.mainForm.Invoke(invoker, nextVersion);
            };
            Jalrivio.ProductServices.UpdateService.UpdateSession updateSession = delegate(string newSID)
            {
                // Only the in-memory option changes; it reaches the file on the next
                // clientConf.Save.
                this.clientConf.clientOptions["ClientSession"] = newSID;
            };
            Jalrivio.ProductServices.UpdateService.UpdateRegState registerState = delegate(bool isregistered)
            {
                // A true value changes nothing; false drops the stored registration fields and
                // tells the form, again through Invoke.
                if (!isregistered)
                {
                    this.clientConf.clientOptions.Remove("RegCode");
                    this.clientConf.clientOptions.Remove("RegEmail");
                    ViewRefresher invoker = this.mainForm.TriggerUnregistered;
                    this.mainForm.Invoke(invoker);
                }
            };
            Jalrivio.ProductServices.UpdateService upd = new Jalrivio.ProductServices.UpdateService(appv, checkInterval, clientSid, updateAvailable, updateSession, registerState);
            
            this.localSettings = new InternalStateManager(System.IO.Path.Combine(this.serverMan.GetAppDataDirectory(), "localsettings.sqlite"));

            // Needs the query engine and the client's visualizer list, both ready at this point.
            this.mainForm.InitVisualizers(this, this.clientConf.visualizers.ToArray(), this.queryEngine);
            this.ApplyClientOptions();
        }

        public void ShutDown(bool appTerminate)
        {
            // Both settings stores are saved before any window closes, so options changed by the
            // update callbacks are kept.
            this.localSettings.Save();
            this.clientConf.Save();

            // Disposing the tray icon removes it from the notification area; the field is cleared
            // before the form closes.
            this.mainForm.niTray.Dispose();
            this.mainForm.niTray = null;
            this.mainForm.Close();
            this.serverMan.ShutDown();
            // With false, the process keeps running after the forms and the server are shut down.
            if (appTerminate) Environment.Exit(0);
        }

        public void ApplyClientOptions()
        {
            // Any previously registered hotkey is released first; this method runs at startup and
            // again after the options dialog.
            bool unregistered = PlatformDispatcher.GetUtils().UnregisterHotkey();
            if (this.clientConf.clientOptions["shortcut"] == "on")
            {
                string shortcutKey = this.clientConf.clientOptions["shortcutkey"];
                if (shortcutKey != null && shortcutKey.Length > 0)
                {
                    Keys[] allowedKeys = { Keys.C, Keys.S, Keys.G, Keys.H, Keys.J, Keys.K, Keys.L };
                    Keys key = Keys.None;
                    // The stored name must match an enum name exactly: "K" selects Keys.K, while
                    // "k" or "F1" leave Keys.None and no hotkey is registered.
                    foreach (Keys k in allowedKeys) if (k.ToString() == shortcutKey) key = k;
                    if (key != Keys.None)
                    {
                        bool registered = PlatformDispatcher.GetUtils().RegisterHotkey(key, new EventHandler(this.HotkeyPressed));
                    }
                }
            }
            if (this.clientConf.clientOptions["bgindexing"] == "on")
            {
                long bgtick = 0;
                // The value is read as TimeSpan ticks of 100 ns, so "36000000000" means one hour;
                // text that fails to parse leaves the previous bgIndexStart unchanged.
                if (long.TryParse(this.clientConf.clientOptions["bgindexinterval"], out bgtick))
                {
                    this.serverMan.bgIndexStart = new TimeSpan(bgtick);

                }
            }
            else
                this.serverMan.bgIndexStart = TimeSpan.Zero;
        }

        private void HotkeyPressed(object sender, EventArgs e)
        {
            this.mainForm.Show();
            this.mainForm.Activate();
            this.mainForm.cbSearchFilter.Focus();
        }

        public void UpdateServerManager()
        {
            // Reads the main configuration fresh on each call; its firstRun flag is copied onto
            // the main form.
            ConfigurationManager confMan = new ConfigurationManager(System.IO.Path.Combine(this.clientConf.AppBinariesRoot, this.mainConfigFile));
            if (confMan.firstRun) this.mainForm.FirstTimeStart = true;
            this.serverMan.UpdateConfiguration(
                new UpdateStatus(this.statusForm.UpdateStatus),
                delegate()
                {
                    ViewRefresher refresher = new ViewRefresher(this.mainForm.RefreshViews);
                    // BeginInvoke queues the refresh on the UI thread without waiting, unlike the
                    // Invoke calls in the constructor.
                    this.mainForm.BeginInvoke(refresher);
                },
                confMan
            );
        }

        public void ShowOptions()
        {
            // Both managers are read fresh from disk, so the dialog edits copies; only OK adopts
            // its client settings. The client settings in memory are saved first, so a renewed
            // session or a dropped registration is in that copy.
            this.clientConf.Save();
            Options.OptionsForm frm = new Options.OptionsForm(new ConfigurationManager(this.serverMan.GetCurrentConfigFileName()), new ClientConfigurationManager(this.clientConfigFile));
            // Cancel keeps the current settings; the Save above has already happened.
            if (frm.ShowDialog() == DialogResult.Cancel) return;
            this.clientConf = frm.clientConfig;
            this.ApplyClientOptions();
            // The running state is read before reconfiguring, and Start is called again only if
            // the server was running.
            bool restart = this.serverMan.IsRunning();
            this.UpdateServerManager();
            if (restart) this.serverMan.Start();
        }

        public void ShowStatus()
        {
            this.statusForm.Show();
            this.statusForm.Activate();
        }

        public void ShowUpdateForm(ApplicationVersion appNextVersion)
        {
            ApplicationVersion appv = VersionControl.GetCurrentVersion("beta", typeof(BackBone.BackBone).Assembly);
            string SID = clientConf.clientOptions["ClientSession"];
            UpdateForm frm = new UpdateForm(SID, appv, appNextVersion);
            DialogResult dr = frm.ShowDialog();
            // A changed session id from the update dialog is kept even when the dialog is
            // cancelled, because this check comes before the Cancel test.
            if (frm.versionControl.ClientSID != SID) clientConf.clientOptions["ClientSession"] = frm.versionControl.ClientSID;
            if (dr == DialogResult.Cancel) return;
            string msg = "LanviNex will now quit to apply the downloaded updates." + Environment.NewLine;
            msg += "Once the updates are installed, Jalrivio will restart.";
            MessageBox.Show(msg, "Jalrivio Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Builds for example /update "C:\Apps\Tool" /autostart, quoting the root so that a
            // path with spaces stays one argument.
            string arg = "/update \"" + clientConf.AppBinariesRoot + "\" /autostart";

            System.Diagnostics.Process.Start(frm.nextVersion.LocalLocation, arg);
            // ShutDown(true) saves both settings stores and ends this process right after the new
            // version's file is started.
            this.ShutDown(true);
        }

        public void ShowWelcomeForm()
        {
            ConfigurationManager confMan = new ConfigurationManager(System.IO.Path.Combine(this.clientConf.AppBinariesRoot, this.mainConfigFile));
            // Works on a fresh copy read from the binaries root; nothing is written when the
            // dialog returns Cancel.
            confMan.AutoDetectDataSources();
            WelcomeForm frm = new WelcomeForm(confMan);
            DialogResult dr = frm.ShowDialog();
            if (dr == DialogResult.Cancel) return;
            confMan.Save();
            bool restart = this.serverMan.IsRunning();
            this.UpdateServerManager();
            // The server starts if it was running before, or if the user chose to begin indexing
            // in the welcome dialog.
            if(restart || frm.BeginIndexing) this.serverMan.Start();
        }
    }
}
