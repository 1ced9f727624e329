/*
 * Holds the callbacks a results view raises toward its host. Each field starts as a do-nothing
 * delegate, and the icon provider starts as one that returns null, so a view can invoke any of
 * them without a null check until the host replaces it.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Jalrivio.VisualizerFrame.ViewResults
{
	public class ViewEvents{
		public SchemaUpdatedEventHandler schemaUpdated=new SchemaUpdatedEventHandler(delegate(Dictionary<string, NameValueCollection> s){});
		public IconProvider iconProvider=new IconProvider(delegate(NameValueCollection s){return null;});
		public ItemEventHandler itemLaunched=new ItemEventHandler(delegate(NameValueCollection s){});
		public ItemEventHandler itemPreview=new ItemEventHandler(delegate(NameValueCollection s){});
		public StringDelegate titleUpdated=new StringDelegate(delegate(string s){});
		public ItemDragHandler itemDrag=new ItemDragHandler(delegate(NameValueCollection[] s, Control c){});
		public ItemContextMenuHandler itemContextMenu=new ItemContextMenuHandler(delegate(NameValueCollection[] s, Point p){});
		public VoidDelegate viewUnfocus=new VoidDelegate(delegate(){});
	}
}
