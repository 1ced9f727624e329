/*
 * Shows an artist list beside a detail-style result view with five columns, and turns list picks
 * and quick searches into queries for that view. Unlike the image panel, InitVisualizer stores the
 * IQuery and fills the list at once, and RefreshQuickAccessList refills it the same way. The
 * list's first entry carries an empty value that the selection handler reads as "all music". Every
 * query path hands the same column array to the viewer.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

using Jalrivio.BackBone;
using Jalrivio.BackBone.Managers;
using Jalrivio.BackBone.Utils;
using Jalrivio.VisualizerFrame.Properties;
using Jalrivio.VisualizerFrame.ViewResults;
using Jalrivio.VisualizerFrame.Utils;

namespace Jalrivio.VisualizerFrame.Visualizers
{
    public partial class MusicVisualizer : UserControl, IVisualizer
    {
        private IQuery queryEngine = null;
        /// <summary>
        /// The viewer shows these columns in this order, and every SetQuery call passes the same
        /// array.
        /// </summary>
        private string[] defaultColumns = new string[] { "title", "album", "length", "comment", "filename" };

        public MusicVisualizer()
        {
            InitializeComponent();
            rvResults.SetDisplayedColumns(defaultColumns);
            rvResults.SetEventHandler(ResultVisualizerEx.DefaultFileViewEvents(this));
            this.DoubleBuffered = true;
        }

        #region IVisualizer Members
        public Control GetVisualizer()
        {
            return this;
        }

        public string GetTitle()
        {
            return "Music";
        }

        public Image GetIcon()
        {
            return Resources.MusicVisualizer_icon;
        }

        public NameValueCollection[] GetInternalState()
        {
            return new NameValueCollection[] { };
        }

        private void RefreshLists()
        {
            // The whole rebuild is timed under "Music listing"; FinishProc closes that entry after
            // EndUpdate.
            Profiler.StartProc("Music listing");
            lbArtists.BeginUpdate();
            lbArtists.Items.Clear();

            // The empty string marks the "All artists" entry; lbArtists_SelectedIndexChanged tests
            // for it to choose the all-music query.
            lbArtists.Add("All artists", "");
            // The result maps each artist name to the count shown beside it; the keys are copied
            // and sorted, so the list is alphabetical whatever order the dictionary yields.
            Dictionary<string, int> artistNames = queryEngine.AggregateProperties("artist", 5);
            List<string> artistOrdered = new List<string>(artistNames.Keys);
            artistOrdered.Sort();
            foreach (string artist in artistOrdered)
            {
                lbArtists.Add(artist + " (" + artistNames[artist] + ")", artist);
            }

            lbArtists.EndUpdate();
            Profiler.FinishProc();
        }

        public void InitVisualizer(NameValueCollection[] internalState, IQuery queryengine)
        {
            // The engine must be stored before RefreshLists runs, because RefreshLists queries it
            // straight away.
            this.queryEngine = queryengine;
            RefreshLists();
        }

        #endregion

        private void lbArtists_SelectedIndexChanged(object sender, EventArgs e)
        {
            ExtListBoxItem item = lbArtists.SelectedItem as ExtListBoxItem;
            if (item == null)
                return;

            string artist = item.Value as string;
            
            if (artist == "")
            {
                // The constant all-music query needs no escaping; its title keeps %s unfilled for
                // the viewer.
                rvResults.SetQuery(queryEngine, "mediatype=music", "%s music tracks", defaultColumns);
            }
            else
            {
                // Only the artist name is escaped and no mediatype clause is added here, so the
                // query matches by artist alone.
                string query = "artist=" + TextProcessor.EscapeString(artist);

                // This title has no %s, so it stays "Music by " plus the raw name whatever the
                // result count.
                rvResults.SetQuery(queryEngine, query, "Music by " + artist, defaultColumns);
            }
        }
        
            
        public void SetQuickSearch(string q)
        {
            // An empty search is ignored and the current results stay on screen.
            if (q == "")
                return;

            string quickSearch = TextProcessor.EscapeString(q);
            // The escaped text is followed by a quoted mediatype clause, which restricts the quick
            // search to music.
            quickSearch += ";mediatype=\"music\"";
            rvResults.SetQuery(queryEngine, quickSearch, "%s matching music", defaultColumns);
        }

        public void RefreshQuickAccessList()
        {
            RefreshLists();
        }

        public void FocusQuickAccessList()
        {
            lbArtists.Focus();
        }
    }
}
