namespace Jalrivio.VisualizerFrame.Options
{
    partial class GeneralOptionsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cbAutoStart = new System.Windows.Forms.CheckBox();
            this.cbShortcut = new System.Windows.Forms.CheckBox();
            this.cbShortcutKey = new System.Windows.Forms.ComboBox();
            this.cbIndex = new System.Windows.Forms.CheckBox();
            this.cbSearchType = new System.Windows.Forms.CheckBox();
            this.cbDefaultSearch = new System.Windows.Forms.CheckBox();
            this.cbIndexInterval = new System.Windows.Forms.TimeSpanComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "General options";
            // 
            // cbAutoStart
            // 
            this.cbAutoStart.AutoSize = true;
            this.cbAutoStart.Location = new System.Drawing.Point(4, 25);
            this.cbAutoStart.Name = "cbAutoStart";
            this.cbAutoStart.Size = new System.Drawing.Size(225, 17);
            this.cbAutoStart.TabIndex = 1;
            this.cbAutoStart.Text = "Start automatically when starting Windows";
            this.cbAutoStart.UseVisualStyleBackColor = true;
            // 
            // cbShortcut
            // 
            this.cbShortcut.AutoSize = true;
            this.cbShortcut.Location = new System.Drawing.Point(4, 48);
            this.cbShortcut.Name = "cbShortcut";
            this.cbShortcut.Size = new System.Drawing.Size(215, 17);
            this.cbShortcut.TabIndex = 2;
            this.cbShortcut.Text = "Use hotkey to quick search: Windows +";
            this.cbShortcut.UseVisualStyleBackColor = true;
            // 
            // cbShortcutKey
            // 
            this.cbShortcutKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbShortcutKey.FormattingEnabled = true;
            this.cbShortcutKey.Location = new System.Drawing.Point(225, 46);
            this.cbShortcutKey.Name = "cbShortcutKey";
            this.cbShortcutKey.Size = new System.Drawing.Size(46, 21);
            this.cbShortcutKey.TabIndex = 3;
            // 
            // cbIndex
            // 
            this.cbIndex.AutoSize = true;
            this.cbIndex.Location = new System.Drawing.Point(4, 72);
            this.cbIndex.Name = "cbIndex";
            this.cbIndex.Size = new System.Drawing.Size(303, 17);
            this.cbIndex.TabIndex = 4;
            this.cbIndex.Text = "Index in the background, when I don\'t use my computer for";
            this.cbIndex.UseVisualStyleBackColor = true;
            // 
            // cbSearchType
            // 
            this.cbSearchType.AutoSize = true;
            this.cbSearchType.Location = new System.Drawing.Point(4, 95);
            this.cbSearchType.Name = "cbSearchType";
            this.cbSearchType.Size = new System.Drawing.Size(117, 17);
            this.cbSearchType.TabIndex = 6;
            this.cbSearchType.Text = "Search as you type";
            this.cbSearchType.UseVisualStyleBackColor = true;
            // 
            // cbDefaultSearch
            // 
            this.cbDefaultSearch.AutoSize = true;
            this.cbDefaultSearch.Location = new System.Drawing.Point(4, 119);
            this.cbDefaultSearch.Name = "cbDefaultSearch";
            this.cbDefaultSearch.Size = new System.Drawing.Size(278, 17);
            this.cbDefaultSearch.TabIndex = 7;
            this.cbDefaultSearch.Text = "Set Jalrivio as the default desktop search program";
            this.cbDefaultSearch.UseVisualStyleBackColor = true;
            this.cbDefaultSearch.Visible = false;
            // 
            // cbIndexInterval
            // 
            this.cbIndexInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbIndexInterval.FormattingEnabled = true;
            this.cbIndexInterval.Location = new System.Drawing.Point(313, 70);
            this.cbIndexInterval.Name = "cbIndexInterval";
            this.cbIndexInterval.Size = new System.Drawing.Size(77, 21);
            this.cbIndexInterval.TabIndex = 8;
            this.cbIndexInterval.TimeSpanValue = System.TimeSpan.Parse("00:00:00");
            // 
            // GeneralOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbIndexInterval);
            this.Controls.Add(this.cbDefaultSearch);
            this.Controls.Add(this.cbSearchType);
            this.Controls.Add(this.cbIndex);
            this.Controls.Add(this.cbShortcutKey);
            this.Controls.Add(this.cbShortcut);
            this.Controls.Add(this.cbAutoStart);
            this.Controls.Add(this.label1);
            this.Name = "GeneralOptionsControl";
            this.Size = new System.Drawing.Size(521, 421);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbAutoStart;
        private System.Windows.Forms.CheckBox cbShortcut;
        private System.Windows.Forms.ComboBox cbShortcutKey;
        private System.Windows.Forms.CheckBox cbIndex;
        private System.Windows.Forms.CheckBox cbSearchType;
        private System.Windows.Forms.CheckBox cbDefaultSearch;
        private System.Windows.Forms.TimeSpanComboBox cbIndexInterval;
    }
}
