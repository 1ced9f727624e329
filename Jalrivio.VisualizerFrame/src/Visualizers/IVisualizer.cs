/*
 * A visualizer hands back its control, icon and title, and exports an internal state.
 * InitVisualizer receives a saved state and an IQuery. It also offers a quick search and a
 * quick-access list that can be refreshed and focused.
 */
using System;
using System.Collections.Specialized;

using System.Windows.Forms;
using System.Drawing;
using Jalrivio.BackBone;
using Jalrivio.BackBone.Managers;

namespace Jalrivio.VisualizerFrame.Visualizers
{
    public interface IVisualizer
    {
        Control GetVisualizer();
        Image GetIcon();
        string GetTitle();
        NameValueCollection[] GetInternalState();
        void InitVisualizer(NameValueCollection[] internalState, IQuery queryengine);
        void SetQuickSearch(String q);
        void RefreshQuickAccessList();
        void FocusQuickAccessList();
    }
}
