/*
 * Supplies the file-level behaviour for result views. It picks icons by extension, opens files
 * with their associated program, drags or copies selected files as a file drop, and shows a
 * context menu. Every action rebuilds a full path from the drivelabel, directory and filename
 * fields. For example, "C", "\Music" and "a.mp3" give "C:\Music\a.mp3". DefaultFileViewEvents
 * bundles these static handlers with one visualizer's FocusQuickAccessList into a ViewEvents.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Jalrivio.VisualizerFrame.ViewResults;
using Jalrivio.VisualizerFrame.Utils;

namespace Jalrivio.VisualizerFrame.Visualizers
{
    public static class ResultVisualizerEx
    {
        public static Icon FileIconProvider(NameValueCollection obj)
        {
            // With no extension field there is no icon to look up, and null is returned.
            if (obj["extension"] != null)
                return DefaultApp.GetDefaultAppIcon(obj["extension"]);
            else
                return null;
        }

        public static void FileItemLauncher(NameValueCollection objData)
        {
            // A null entry is ignored; a missing field reads as null and concatenates as empty
            // text.
            if (objData == null)
                return;

            string filename = objData["drivelabel"] + ":" + objData["directory"] + "\\" + objData["filename"];

            // A path that does not exist on disk is skipped silently, so nothing is started.
            if (File.Exists(filename))
            {
                try
                {
                    // Opening by path starts whatever program the shell associates with the file;
                    // a Win32Exception (for example, no associated program) is swallowed.
                    Process.Start(filename);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // the file doesn't have a program associated to it
                    // it's ok, we don't do anything in this case.
                }
            }
        }

        public static void FileItemDrag(NameValueCollection[] objData, Control ctrl)
        {

            // by default, drag list of selected files

            List<string> files = new List<string>();
            // Every selected entry becomes one path in the drop list, in selection order.
            foreach (NameValueCollection item in objData)
            {
                string filename = item["drivelabel"] + ":" + item["directory"] + "\\" + item["filename"];
                files.Add(filename);
            }

            DataObject data = new DataObject(DataFormats.FileDrop, files.ToArray());
            // Offers only the Copy effect, so a drop target copies the files instead of moving
            // them; DoDragDrop returns only when the drag ends.
            ctrl.DoDragDrop(data, DragDropEffects.Copy);
        }

        public static void FileContextMenu(NameValueCollection[] objData, System.Drawing.Point screenLocation)
        {
            // create the file context menu using the data given
            FileContextMenuStrip mnu = new FileContextMenuStrip(objData, new ItemEventHandler(FileItemLauncher));
            // FileItemLauncher is passed as the menu's Open action, so Open behaves like a
            // double-click launch for each selected file.
            mnu.Show(screenLocation);
        }

        public static ViewEvents DefaultFileViewEvents(IVisualizer visualizer)
        {
            // The handlers are static, except viewUnfocus, which binds to the given visualizer
            // instance, so each visualizer gets focus back in its own list.
            return new ViewEvents() 
                        {
                            iconProvider = new IconProvider(ResultVisualizerEx.FileIconProvider),
                            itemLaunched = new ItemEventHandler(ResultVisualizerEx.FileItemLauncher),
                            itemDrag = new ItemDragHandler(ResultVisualizerEx.FileItemDrag),
                            itemContextMenu = new ItemContextMenuHandler(ResultVisualizerEx.FileContextMenu),
                            viewUnfocus = new VoidDelegate(visualizer.FocusQuickAccessList),
                        };
        }
    }

    /// <summary>
    /// The context menu for selected files: Open runs the supplied launcher on each item, and Copy
    /// puts the paths on the clipboard.
    /// </summary>
    public class FileContextMenuStrip : ContextMenuStrip
    {
        /// <summary>
        /// Paths are built once in the constructor, so Copy reuses them; fileItems keeps the raw
        /// entries for the launcher.
        /// </summary>
        List<string> files = new List<string>();
        NameValueCollection[] fileItems = null;
        ItemEventHandler itemLauncher = null;

        public FileContextMenuStrip(NameValueCollection[] items, ItemEventHandler itemLauncher)
            : base()
        {
            fileItems = items;
            this.itemLauncher = itemLauncher;
            foreach (NameValueCollection item in items)
            {
                string filename = item["drivelabel"] + ":" + item["directory"] + "\\" + item["filename"];
                files.Add(filename);
            }

            ToolStripMenuItem mnuOpen = new ToolStripMenuItem("Open...");
            // The Open entry gets a bold copy of its own font; the base size and family are
            // unchanged.
            mnuOpen.Font = new Font(mnuOpen.Font, FontStyle.Bold);
            mnuOpen.Click += new EventHandler(OpenItem_Click);
            Items.Add(mnuOpen);

            ToolStripMenuItem mnuCopy = new ToolStripMenuItem("Copy");
            mnuCopy.Click += new EventHandler(CopyItem_Click);
            Items.Add(mnuCopy);
        }

        private void CopyItem_Click(object sender, EventArgs e)
        {
            DataObject data = new DataObject(DataFormats.FileDrop, files.ToArray());
            // Passing true keeps the file list on the clipboard after this application exits.
            Clipboard.SetDataObject(data, true);
        }

        private void OpenItem_Click(object sender, EventArgs e)
        {
            // Without a launcher, Open does nothing; otherwise each selected entry is launched in
            // turn.
            if (itemLauncher == null)
                return;

            foreach (NameValueCollection item in fileItems)
                itemLauncher(item);
        }


    }
}
