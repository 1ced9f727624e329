/*
 * Abstract base for indexed sources. It holds the source string, an enabled flag, a scan interval
 * (two hours by default) and the last scan time, and it decides whether a rescan is due. These
 * values round-trip through a single XML element whose attributes store times as tick counts.
 * Subclasses supply the editing dialog, the icon and the description.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using Jalrivio.BackBone.Utils;

namespace Jalrivio.BackBone.Input {
	[Serializable]
	public abstract class DataSource {
		protected string innervalue = "";
		protected bool enabled = true;
		protected TimeSpan scanInterval = new TimeSpan(2, 0, 0);
		/// <summary>
		/// Tick zero marks a source as never scanned, which makes ScanNeeded true for any realistic
		/// interval.
		/// </summary>
		protected DateTime lastScan = new DateTime(0);

		public virtual string DisplayValue { get { return innervalue; } }
		public virtual string InnerValue {
			get { return innervalue; }
			set { innervalue = value; }
		}
		public virtual bool Enabled {
			get { return enabled; }
			set { enabled = value; }
		}
		public virtual TimeSpan ScanInterval {
			get { return scanInterval; }
			set { scanInterval = value; }
		}
		public virtual bool ScanNeeded {
			// Ignores Enabled; for example, a last scan at 10:00 with the two-hour default becomes
			// due once the clock passes 12:00.
			get { return LastScan + ScanInterval < DateTime.Now; }
		}
		public string HumanReadableScanInterval {
			get {
				if(!Enabled)
					return "Do not index";
				return "Scan every " + ScanInterval.HumanReadableTimeSpan();
			}
		}
		public virtual DateTime LastScan {
			get { return lastScan; }
			set { lastScan = value; }
		}
		public virtual string ToXMLNode() {
			// InnerValue is escaped for use in an XML attribute, and the concrete type's full name
			// is recorded; the XmlNode constructor reads these same attribute names back.
			return "<DataSource type=\"" + this.GetType().FullName + "\" datasourcestring=\"" + System.Security.SecurityElement.Escape(InnerValue) + "\" scaninterval=\"" + ScanInterval.Ticks.ToString() +
				"\" lastscan=\"" + LastScan.Ticks.ToString() + "\" enabled=\"" + Enabled.ToString() + "\" />";
		}

		public DataSource() { }

		/// <summary>
		/// Every attribute must be present and parsable, and a missing attribute or malformed
		/// number throws.
		/// </summary>
		public DataSource(XmlNode node) {
			this.InnerValue = node.Attributes["datasourcestring"].Value;
			ScanInterval = new TimeSpan(long.Parse(node.Attributes["scaninterval"].Value));
			LastScan = new DateTime(long.Parse(node.Attributes["lastscan"].Value));
			Enabled = Boolean.Parse(node.Attributes["enabled"].Value);
		}

		public abstract bool ModifyDataSource();
		public abstract Icon DisplayIcon { get; }
		public abstract string Description { get; }

		public virtual DataSource Copy() {
			// A shallow copy is enough here because the fields are value types and a string, so
			// the copy can be edited without changing the original's settings.
			return this.MemberwiseClone() as DataSource;
		}

	}
}
