/*
 * Shows an album list beside a thumbnail result view, and turns album picks and quick searches
 * into query strings for that view. InitVisualizer only stores the IQuery, so the album list stays
 * empty until RefreshQuickAccessList runs. That call and every query use the stored engine, so
 * InitVisualizer must come first. Both query paths limit results to images and pass the same
 * one-column list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

using Jalrivio.BackBone;
using Jalrivio.BackBone.Managers;
using Jalrivio.BackBone.Utils;
using Jalrivio.VisualizerFrame.ViewResults;

namespace Jalrivio.VisualizerFrame.Visualizers
{
    public partial class ImageVisualizer : UserControl, IVisualizer
    {
        private IQuery queryEngine = null;
        /// <summary>
        /// The same array goes to SetDisplayedColumns and to every SetQuery call, so only the
        /// filename column is shown.
        /// </summary>
        private string[] defaultColumns = new string[] {"filename"};

        public ImageVisualizer()
        {
            InitializeComponent();
            rvResults.SetDisplayedColumns(defaultColumns);
            // Wires the shared file behaviour (icon, launch, drag, context menu) into the viewer;
            // leaving the view moves focus back to this control's album list.
            rvResults.SetEventHandler(ResultVisualizerEx.DefaultFileViewEvents(this));
            this.DoubleBuffered = true;
        }

        #region IVisualizer Members
        public Control GetVisualizer()
        {
            return this;
        }

        public Image GetIcon()
        {
            return null;
        }

        public string GetTitle()
        {
            return "Albums";
        }

        public NameValueCollection[] GetInternalState()
        {
            // Nothing is saved, so an empty array is returned rather than null.
            return new NameValueCollection[] { };
        }

        private void RefreshList()
        {
            // BeginUpdate/EndUpdate batch the clear and refill into one repaint.
            lbAlbums.BeginUpdate();
            lbAlbums.Items.Clear();
            Dictionary<string, int> albums = queryEngine.GetAlbums();
            foreach (string album in albums.Keys)
            {
                // The text shows the count, for example "Trips (12)", while the item value keeps
                // the bare album name that the selection handler queries with.
                lbAlbums.Add(album + " (" + albums[album] + ")", album);
            }
            lbAlbums.EndUpdate();
        }

        public void InitVisualizer(NameValueCollection[] internalState, IQuery queryEngine)
        {
            this.queryEngine = queryEngine;
        }

        public void SetQuickSearch(string q)
        {
            // An empty search is ignored and the current results stay on screen.
            if (q == "")
                return;
            
            string quickSearch = TextProcessor.EscapeString(q);
            // The user's text is escaped first, so its own characters cannot form extra clauses;
            // only the appended mediatype clause restricts the results to images.
            quickSearch += ";mediatype=\"image\"";
            rvResults.SetQuery(queryEngine, quickSearch, "%s matching images", defaultColumns);
        }

        public void RefreshQuickAccessList()
        {
            RefreshList();
        }

        public void FocusQuickAccessList()
        {
            lbAlbums.Focus();
        }

        #endregion

        private void lbAlbums_SelectedIndexChanged(object sender, EventArgs e)
        {
            ExtListBoxItem item = lbAlbums.SelectedItem as ExtListBoxItem;
            // The item is null when the selection is cleared or the selected entry is not an
            // ExtListBoxItem.
            if (item == null)
                return;

            string album = item.Value as string;

            // The album name is used as a directory value; for "Trips" the query is "directory=",
            // then the escaped name, then ";mediatype=image".
            string query = "directory=" + TextProcessor.EscapeString(album) + ";mediatype=image";

            // The title uses the raw, unescaped album name; its %s placeholder is passed on
            // unfilled.
            rvResults.SetQuery(queryEngine, query, "%s images in album " + album, defaultColumns);
        }
    }
}
