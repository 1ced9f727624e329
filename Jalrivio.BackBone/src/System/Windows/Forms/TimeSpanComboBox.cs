/*
 * A drop-down-only ComboBox whose items wrap TimeSpan values and display them as human-readable
 * text. SetValues fills the list from an array and selects a default, inserting the default in
 * order if it is missing. TimeSpanValue returns the selected value; setting it selects an equal
 * item or inserts a new one, keeping the list in ascending order.
 */
using System;
using System.Windows.Forms;
using Jalrivio.BackBone.Utils;

namespace System.Windows.Forms
{
    public class TimeSpanComboBox : ComboBox
    {
        private class TimeSpanItem
        {
            public TimeSpan timeSpan;
            public override string ToString()
            {
                // A span shorter than one minute shows as an empty string.
                return Extensions.HumanReadableTimeSpan(timeSpan);
            }
            public TimeSpanItem(TimeSpan ts) { timeSpan = ts; }
        }

        public TimeSpan TimeSpanValue
        {
            get
            {
                // If nothing is selected, the getter returns a zero TimeSpan.
                if (this.Items == null) return new TimeSpan();
                TimeSpanItem timeSpanItem = this.SelectedItem as TimeSpanItem;
                if (timeSpanItem == null) return new TimeSpan();
                return timeSpanItem.timeSpan;
            }
            set
            {
                int index = 0;
                if (this.Items == null) return;
                // The list is assumed sorted; a new value goes before the first larger item, and
                // the matching or new item becomes the selection.
                foreach (TimeSpanItem tsi in this.Items)
                {
                    // For example, with the items 5 min and 1 h, setting 30 min inserts the value
                    // at index 1 and selects it.
                    if (tsi.timeSpan > value)
                    {
                        this.Items.Insert(index, new TimeSpanItem(value));
                        this.SelectedIndex = index;
                        return;
                    }
                    else if (tsi.timeSpan == value)
                    {
                        this.SelectedIndex = index;
                        return;
                    }
                    index++;
                }
                // Reached only when the value is larger than every item, or when the list is
                // empty.
                this.SelectedIndex = this.Items.Add(new TimeSpanItem(value));
                
            }
        }

        /// <summary>
        /// Appends to the existing items without clearing them, and expects the values in ascending
        /// order.
        /// </summary>
        public void SetValues(TimeSpan[] values, TimeSpan defaultValue)
        {
            bool d = false;
            foreach (TimeSpan ts in values)
            {
                // With the values {5 min, 1 h} and a default of 30 min, the default is added and
                // selected just before 1 h is added.
                if (!d && ts > defaultValue)
                {
                    SelectedIndex = Items.Add(new TimeSpanItem(defaultValue));
                    d = true;
                }
                int cur = Items.Add(new TimeSpanItem(ts));
                if (ts == defaultValue)
                {
                    SelectedIndex = cur;
                    d = true;
                }
            }
            // Covers a default larger than every value, and also an empty array.
            if (!d)
                SelectedIndex = Items.Add(new TimeSpanItem(defaultValue));
        }

        public TimeSpanComboBox()
        {
            // DropDownList stops the user from typing free text.
            DropDownStyle = ComboBoxStyle.DropDownList;
        }
    }
}
