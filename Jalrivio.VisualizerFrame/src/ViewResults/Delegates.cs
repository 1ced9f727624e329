using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using System.Windows.Forms;
using System.Drawing;

namespace Jalrivio.VisualizerFrame.ViewResults
{
    #region Delegates
    /// <summary>
    /// Delegate to provide an icon for the given object.
    /// If the object cannot be associated with any icon, the return value should be null.
    /// </summary>
    /// <param name="obj">The Name-Value collection that represents the data provided so far</param>
    /// <returns>The icon specific for the given object</returns>
    public delegate Icon IconProvider(NameValueCollection obj);

    /// <summary>
    /// This delegate should be supplied by any control appropriate and all of its containing controls that the data can be extracted from.
    /// The delegate enables the control to know what should happen to the underlying data (i.e. launch it) when needed.
    /// </summary>
    /// <param name="obj">The Name-Value collection that represents the data extracted from the current entry</param>
    public delegate void ItemEventHandler(NameValueCollection obj);

    /// <summary>
    /// This delegate is the specific entry for the context menu.
    /// </summary>
    /// <param name="obj">The Name-Value collection array that represents the entries that are selected</param>
    /// <param name="screenLocation">The top left point for the context menu</param>
    public delegate void ItemContextMenuHandler(NameValueCollection[] obj, Point screenLocation);
     
    /// <summary>
    /// Receives the full schema keyed by name whenever it changes.
    /// </summary>
    public delegate void SchemaUpdatedEventHandler(Dictionary<string, NameValueCollection> schema);
    /// <summary>
    /// The control passed in is the drag source for DoDragDrop.
    /// </summary>
    public delegate void ItemDragHandler(NameValueCollection[] obj, Control control);
    /// <summary>
    /// Used for view callbacks that carry no data, such as moving focus away from a view.
    /// </summary>
    public delegate void VoidDelegate();
    public delegate void StringDelegate(string p);
    #endregion
}
