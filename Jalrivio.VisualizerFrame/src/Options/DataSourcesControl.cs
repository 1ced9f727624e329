/*
 * Options page that lists the data sources held in a ConfigurationManager and lets the user add,
 * modify or remove them. Each edit goes straight into config.datasources, after which the list is
 * rebuilt from that collection by RepopulateListBox. The Add menu has one entry per kind in
 * config.allDataSourceKind, and each entry copies its kind, lets the user edit the copy and
 * appends it only if the edit succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Jalrivio.BackBone;
using Jalrivio.BackBone.Managers;
using Jalrivio.BackBone.Input;
namespace Jalrivio.VisualizerFrame.Options
{
    public partial class DataSourcesControl : UserControl
    {
        private ConfigurationManager config = null;
        public DataSourcesControl(ConfigurationManager config)
        {
            InitializeComponent();
            this.config = config;
            RepopulateListBox();
        }
        /// <summary>
        /// This constructor leaves config null, so InitConfig must run before the list is filled or
        /// any button touches config.
        /// </summary>
        public DataSourcesControl()
        {
            InitializeComponent();
        }
        public void InitConfig(ConfigurationManager config)
        {
            this.config = config;
            RepopulateListBox();
        }
        void RepopulateListBox()
        {
            // The old index is clamped to the new count: with index 2 of three items selected,
            // removing one gives Min(2, 1) = 1, the new last item; an empty list gives -1, no
            // selection, and -1 stays -1.
            int selectedIndex = lbDataSources.SelectedIndex;
            lbDataSources.Items.Clear();
            foreach (DataSource ds in config.datasources)
            {
                // Each row shows the display value and scan interval in two columns with the icon;
                // Value keeps the DataSource so the handlers can get back to it.
                MultiColumnListBoxItem item = new MultiColumnListBoxItem(lbDataSources, new string[] { ds.DisplayValue, ds.HumanReadableScanInterval }, new int[] { 10, 10 }, ds.DisplayIcon);
                item.Value = ds;
                lbDataSources.Items.Add(item);
            }
            lbDataSources.SelectedIndex = Math.Min(selectedIndex, lbDataSources.Items.Count - 1);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            cmsAdd.Items.Clear();
            foreach (DataSource ds in config.allDataSourceKind)
            {
                DataSourceAddEventHandler dsH = new DataSourceAddEventHandler();
                dsH.dataSource = ds;
                dsH.dsControl = this;
                ToolStripItem tsi = cmsAdd.Items.Add(ds.Description, ds.DisplayIcon.ToBitmap(), dsH.AddDataSource);
            }
            // The menu opens at the Add button's right edge and the panel's top, in this control's
            // coordinates, which is (94, 389) with the default layout. Show returns without
            // waiting, so a new entry reaches the list through AddDataSource's own repopulate.
            cmsAdd.Show(this, new Point(btnAdd.Location.X + btnAdd.Width, pnlButtons.Location.Y));
            RepopulateListBox();
        }

        private void lbDataSources_DoubleClick(object sender, EventArgs e)
        {
            btnModify_Click(sender, e);
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            MultiColumnListBoxItem selectedItem = lbDataSources.SelectedItem as MultiColumnListBoxItem;
            if (selectedItem == null) return;
            DataSource ds = selectedItem.Value as DataSource;
            // ModifyDataSource edits the object already in the collection, so the list is rebuilt
            // whatever it returns.
            ds.ModifyDataSource();
            RepopulateListBox();
        }

        private void lbDataSources_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) btnModify_Click(sender, e);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            MultiColumnListBoxItem selectedItem = lbDataSources.SelectedItem as MultiColumnListBoxItem;
            if (selectedItem == null) return;
            DataSource ds = selectedItem.Value as DataSource;
            config.datasources.Remove(ds);
            RepopulateListBox();
        }
        /// <summary>
        /// One instance per menu entry binds the chosen kind and this control to the click handler;
        /// being nested, it can reach the outer control's private config.
        /// </summary>
        class DataSourceAddEventHandler
        {
            public DataSource dataSource = null;
            public DataSourcesControl dsControl = null;
            public void AddDataSource(object o, EventArgs args)
            {

                // The template from allDataSourceKind is copied so editing never changes the kind
                // itself, and the copy is added only when ModifyDataSource returns true.
                DataSource ds = dataSource.Copy();
                if (ds.ModifyDataSource())
                {
                    dsControl.config.datasources.Add(ds);
                    dsControl.RepopulateListBox();
                }
            }
        }
    }
}
