using System;
using System.Threading;
using Jalrivio.BackBone;
using Jalrivio.BackBone.Managers;
using Jalrivio.PlatformUtils;

namespace Jalrivio.VisualizerFrame.Managers
{
    /// <summary>
    /// Runs the indexing server (BackBone) inside the client, one for the current configuration,
    /// and starts it in the background once the machine has been idle for bgIndexStart.
    /// </summary>
    public class EmbedServerManager
    {
        private BackBone.BackBone backbone = null;
        private ConfigurationManager config = null;
        private Timer idleTimer = null;
        private bool startedForIdle = false;

        /// <summary>
        /// Idle time after which indexing starts in the background; zero means never.
        /// </summary>
        public TimeSpan bgIndexStart = TimeSpan.Zero;

        public EmbedServerManager()
        {
            idleTimer = new Timer(CheckIdle, null, 5000, 5000);
        }

        /// <summary>
        /// Shuts down the BackBone of the previous configuration and creates one for the given
        /// configuration, reporting to the status callback and refreshing the views.
        /// </summary>
        public void UpdateConfiguration(UpdateStatus updateStatus, UpdateView updateView, ConfigurationManager config)
        {
            if (this.backbone != null)
                this.backbone.ShutDown();
            this.config = config;
            this.backbone = new BackBone.BackBone(config);
            this.backbone.statusManager.AddStatusDisplayer(updateStatus);
            this.backbone.updateView = updateView;
        }

        public void Start()
        {
            if (!this.backbone.IsRunning())
                this.backbone.StartRetrieve();
        }

        public void Pause()
        {
            this.backbone.StopRetrieve();
        }

        public bool IsRunning()
        {
            return this.backbone.IsRunning();
        }

        public void ShutDown()
        {
            this.idleTimer.Dispose();
            this.backbone.ShutDown();
        }

        public string GetAppDataDirectory()
        {
            return this.config.AppDataDir;
        }

        public string GetCurrentConfigFileName()
        {
            return this.config.configFileName;
        }

        /// <summary>
        /// Starts indexing once per idle period that reaches bgIndexStart.
        /// </summary>
        private void CheckIdle(object state)
        {
            if (this.backbone == null || this.bgIndexStart <= TimeSpan.Zero)
                return;
            if (PlatformDispatcher.GetUtils().GetIdleTime() < this.bgIndexStart)
            {
                this.startedForIdle = false;
                return;
            }
            if (this.startedForIdle)
                return;
            this.startedForIdle = true;
            this.Start();
        }
    }
}
