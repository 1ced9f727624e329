using System.Collections.Generic;
using System.Collections.Specialized;

using Jalrivio.BackBone;
using System.Windows.Forms;

namespace Jalrivio.VisualizerFrame.ViewResults
{
    /// <summary>
    /// This interface expresses common requirements for any result view to have.
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Sets the ViewEvents that are supported by the GUI.
        /// </summary>
        /// <param name="events">Events that are implemented by this control.</param>
        void SetEventHandler(ViewEvents events);
        /// <summary>
        /// The title may contain "%s", which is replaced with the result count.
        /// </summary>
        void SetQuery(IQuery queryEngine, string queryString, string resTitle, string[] priorColumns);
        void SetDisplayedColumns(string[] cols);
        void CancelQuery();
        void Clear();
        Control GetControl();
    }

    /// <summary>
    /// This interface provides the backend methods to work with the Visualizer Controls.
    /// </summary>
    public interface IRetrieveTarget
    {
        Control GetControl();
        void SetSchema(Dictionary<string, NameValueCollection> schema, string title);
        /// <summary>
        /// The title is shown with the data; an empty array clears the view.
        /// </summary>
        void SetData(object[] data, string title);
    }

}
