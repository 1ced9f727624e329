using System;
using System.Drawing;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    /// <summary>
    /// A tool strip whose TabStripButtons act as tabs: one of them is selected at a time.
    /// </summary>
    public class TabStrip : ToolStrip
    {
        private TabStripButton selectedTab = null;
        private bool flipButtons = false;
        private bool useVisualStyles = false;
        private ToolStripRenderMode renderStyle = ToolStripRenderMode.ManagerRenderMode;

        /// <summary>
        /// The tab shown as selected; setting it clears the others.
        /// </summary>
        public TabStripButton SelectedTab
        {
            get { return selectedTab; }
            set
            {
                selectedTab = value;
                foreach (ToolStripItem item in this.Items)
                {
                    TabStripButton tab = item as TabStripButton;
                    if (tab != null)
                        tab.IsSelected = (tab == value);
                }
            }
        }

        /// <summary>
        /// When set, the tabs are lined up from the right end of the strip instead of the left.
        /// </summary>
        public bool FlipButtons
        {
            get { return flipButtons; }
            set
            {
                flipButtons = value;
                foreach (ToolStripItem item in this.Items)
                    if (item is TabStripButton)
                        item.Alignment = value ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            }
        }

        /// <summary>
        /// The render mode used when visual styles are not used.
        /// </summary>
        public ToolStripRenderMode RenderStyle
        {
            get { return renderStyle; }
            set
            {
                renderStyle = value;
                ApplyRenderMode();
            }
        }

        /// <summary>
        /// When set and the system draws with visual styles, the strip is drawn the system's way.
        /// </summary>
        public bool UseVisualStyles
        {
            get { return useVisualStyles; }
            set
            {
                useVisualStyles = value;
                ApplyRenderMode();
            }
        }

        private void ApplyRenderMode()
        {
            this.RenderMode = (useVisualStyles && Application.RenderWithVisualStyles) ? ToolStripRenderMode.System : renderStyle;
        }

        protected override void OnItemAdded(ToolStripItemEventArgs e)
        {
            base.OnItemAdded(e);
            if (flipButtons && e.Item is TabStripButton)
                e.Item.Alignment = ToolStripItemAlignment.Right;
        }

        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            TabStripButton tab = e.ClickedItem as TabStripButton;
            if (tab != null)
                this.SelectedTab = tab;
            base.OnItemClicked(e);
        }
    }

    /// <summary>
    /// A tab of a TabStrip: drawn checked, with its selected font and colour, while selected, and
    /// with its hot colour under the mouse.
    /// </summary>
    public class TabStripButton : ToolStripButton
    {
        private bool isSelected = false;
        private bool isHot = false;
        private Font normalFont = null;
        private Color normalTextColor = SystemColors.ControlText;

        public Color HotTextColor { get; set; } = SystemColors.ControlText;
        public Color SelectedTextColor { get; set; } = SystemColors.ControlText;
        public Font SelectedFont { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (value && !isSelected)
                {
                    normalFont = this.Font;
                    normalTextColor = this.ForeColor;
                }
                else if (!value && isSelected)
                    this.Font = normalFont;
                isSelected = value;
                this.Checked = value;
                if (value && SelectedFont != null)
                    this.Font = SelectedFont;
                UpdateTextColor();
            }
        }

        public TabStripButton()
        {
        }

        public TabStripButton(string text, Image image)
            : base(text, image)
        {
        }

        private void UpdateTextColor()
        {
            this.ForeColor = isHot ? HotTextColor : (isSelected ? SelectedTextColor : normalTextColor);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            isHot = true;
            UpdateTextColor();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            isHot = false;
            UpdateTextColor();
            base.OnMouseLeave(e);
        }
    }
}
