/*
 * Provides an owner-drawn list box whose rows can differ in height. Each item measures and draws
 * itself, so an item subclass changes how a row looks without touching the list box. Plain strings
 * in Items are wrapped into ExtListBoxItem the first time they are measured or drawn, and any
 * other object type raises an exception at that point. The title item draws bold text above a rule
 * line, and the multi-column item splits the row into proportional columns after an optional icon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    public class ExtListBox : ListBox
    {
        /// <summary>
        /// Replaces a string entry with a wrapper in place; the wrapper's ToString returns the same
        /// text, so the visible text does not change.
        /// </summary>
        ExtListBoxItem GetExtItem(int index)
        {
            if (this.Items[index] is ExtListBoxItem)
            {
                return this.Items[index] as ExtListBoxItem;
            }
            else if (this.Items[index] is string)
            {
                ExtListBoxItem item = new ExtListBoxItem(this, this.Items[index] as string);
                this.Items[index] = item;
                return item;
            }
            else
            {
                throw new System.Exception("Object " + this.Items[index].ToString() + " can not be converted");
            }
        }

        public void Add(string text, object value)
        {
            ExtListBoxItem item = new ExtListBoxItem(this, text, value);
            this.Items.Add(item);
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            // Site is set when the control is hosted in a designer; then no custom measuring or
            // drawing happens.
            if (this.Site != null) return;
            // Index is -1 when there is no item to measure, for example in an empty list.
            if (e.Index > -1)
            {

                this.GetExtItem(e.Index).MeasureItem(e);
            }
        }
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (this.Site != null) return;
            if (e.Index > -1)
            {
                this.GetExtItem(e.Index).DrawItem(e);
            }
        }

        public ExtListBox()
            : base()
        {
            this.DoubleBuffered = true;
            // OwnerDrawVariable makes the list box ask each row for its height, which goes through
            // OnMeasureItem.
            this.DrawMode = DrawMode.OwnerDrawVariable;
        }
    }

    public class ExtListBoxItem
    {
        internal ExtListBox parentListBox = null;
        public string Text = "";
        public object Value = "";

        public ExtListBoxItem(ExtListBox parentListBox, string text, object value)
        {
            this.parentListBox = parentListBox;
            this.Text = text;
            this.Value = value;
        }

        public ExtListBoxItem(ExtListBox parentListBox, string text)
            : this(parentListBox, text, null)
        {

        }

        public virtual void MeasureItem(MeasureItemEventArgs e)
        {
            // Measures at most the first five characters, enough for a one-line height: "Hello
            // world" is measured as "Hello".
            string measureText = this.Text.Substring(0, Math.Min(this.Text.Length, 5));
            SizeF sz = e.Graphics.MeasureString(measureText, parentListBox.Font, parentListBox.Width);
            // The float height is truncated, so 15.8 gives 15.
            e.ItemHeight = (int)sz.Height;
            e.ItemWidth = parentListBox.Width;
        }
        public virtual void DrawItem(DrawItemEventArgs e)
        {
            string drawText = this.Text;
            // Colors depend on the focus bit alone: the focused row is drawn highlighted, and
            // every other row, selected or not, in window colors.
            if ((e.State & DrawItemState.Focus) == 0)
            {
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                e.Graphics.DrawString(drawText, parentListBox.Font, SystemBrushes.WindowText, e.Bounds);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                e.Graphics.DrawString(drawText, parentListBox.Font, SystemBrushes.HighlightText, e.Bounds);
            }
        }

        public override string ToString()
        {
            return this.Text;
        }
    }

    public class TitleListBoxItem : ExtListBoxItem
    {
        private Font Font = null;

        /// <summary>
        /// The bold font takes the list's font family and size at construction time.
        /// </summary>
        public TitleListBoxItem(ExtListBox parentListBox, string text)
            : base(parentListBox, text)
        {
            this.Font = new Font(parentListBox.Font, FontStyle.Bold);
            this.Font = new Font(parentListBox.Font.FontFamily, parentListBox.Font.Size, FontStyle.Bold);
        }

        public override void MeasureItem(MeasureItemEventArgs e)
        {
            string measureText = this.Text;
            SizeF sz = e.Graphics.MeasureString(measureText, this.Font, parentListBox.Width);
            // Four pixels are added, leaving room below the text for the rule line drawn in
            // DrawItem.
            e.ItemHeight = (int)sz.Height + 4;
            e.ItemWidth = parentListBox.Width;
        }

        public override void DrawItem(DrawItemEventArgs e)
        {
            string drawText = this.Text;
            if ((e.State & DrawItemState.Focus) == 0)
            {
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                e.Graphics.DrawString(drawText, this.Font, SystemBrushes.WindowText, e.Bounds);
                // The rule runs across the full row width, 2 pixels above its bottom edge, in the
                // text color.
                e.Graphics.DrawLine(SystemPens.WindowText, new Point(e.Bounds.X, e.Bounds.Y + e.Bounds.Height - 2), new Point(e.Bounds.X + e.Bounds.Width, e.Bounds.Y + e.Bounds.Height - 2));
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                e.Graphics.DrawString(drawText, this.Font, SystemBrushes.HighlightText, e.Bounds);
                // The focused variant draws the same rule in the window color.
                e.Graphics.DrawLine(SystemPens.Window, new Point(e.Bounds.X, e.Bounds.Y + e.Bounds.Height - 2), new Point(e.Bounds.X + e.Bounds.Width, e.Bounds.Y + e.Bounds.Height - 2));
            }
        }
    }

    public class MultiColumnListBoxItem : ExtListBoxItem
    {
        private Icon Icon = null;
        public MultiColumnListBoxItem(ExtListBox parentListBox, string[] text, int[] widthUnit, Icon Icon)
            : base(parentListBox, "")
        {
            // Text is the columns joined with no separator; ToString and the base class's height
            // measurement use it.
            this.Text = "";
            foreach (string str in text) this.Text += str;
            this.texts = text;
            this.widthUnit = widthUnit;
            this.Icon = Icon;
        }

        public MultiColumnListBoxItem(ExtListBox parentListBox, string[] text, int[] widthUnit)
            : this(parentListBox, text, widthUnit, null)
        {

        }

        string[] texts = null;
        int[] widthUnit = null;

        void DrawColumns(DrawItemEventArgs e, Brush brush)
        {
            int totalWidth = parentListBox.Width - 10;
            int totalUnit = 0;
            foreach (int i in widthUnit) totalUnit += i;

            // Example: a list 310 wide gives 300 usable pixels; with units {1, 2} the unit is
            // floor(300 / 3) = 100, so column 0 spans x 0 to 100 and column 1 spans x 100 to 300,
            // both shifted right by the icon width plus 2.
            int unitWidth = (int)Math.Floor((float)totalWidth / (float)totalUnit);
            int pos = 0;
            int p0, p1;
            // The icon slot is a square as tall as the row; its width shifts the columns even when
            // no icon is given.
            Rectangle rcIcon = new Rectangle(e.Bounds.Location, new Size(e.Bounds.Height, e.Bounds.Height));
            if (this.Icon != null)
            {
                // An icon with zero width or height is not drawn.
                if (Icon.Width != 0 && Icon.Height != 0) e.Graphics.DrawIcon(Icon, rcIcon);
            }

            for (int i = 0; i < this.texts.Length; i++)
            {
                p0 = pos * unitWidth + rcIcon.Width + 2;
                p1 = (pos + widthUnit[i]) * unitWidth + rcIcon.Width + 2;
                Rectangle rc = new Rectangle(e.Bounds.Location, e.Bounds.Size);
                rc.X = p0;
                rc.Width = p1 - p0;
                e.Graphics.DrawString(this.texts[i], parentListBox.Font, brush, rc);
                pos += this.widthUnit[i];
            }
        }

        public override void DrawItem(DrawItemEventArgs e)
        {
            // Uses the same focus rule as the base item; with no MeasureItem override, the row
            // height comes from the first five characters of the joined text.
            if ((e.State & DrawItemState.Focus) == 0)
            {
                e.Graphics.FillRectangle(new SolidBrush(SystemColors.Window), e.Bounds);
                DrawColumns(e, new SolidBrush(SystemColors.WindowText));
            }
            else
            {
                e.Graphics.FillRectangle(new SolidBrush(SystemColors.Highlight), e.Bounds);
                DrawColumns(e, new SolidBrush(SystemColors.HighlightText));
            }
        }
    }
}
