/*
 * Options page that binds general client settings, stored as strings in
 * clientConfig.clientOptions, to check boxes and combo boxes through a key-to-control map.
 * LoadOptions turns stored strings into control state once, from the constructor, and SaveOptions,
 * called from outside, writes the controls back and applies the autostart choice to the platform.
 * Check boxes use "on" and "off", the hotkey combo stores the key's name, and the interval combo
 * stores TimeSpan ticks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using Jalrivio.VisualizerFrame.Managers;
using Jalrivio.PlatformUtils;
namespace Jalrivio.VisualizerFrame.Options
{
    public partial class GeneralOptionsControl : UserControl
    {
        private Dictionary<string, Control> OptionControlMapping = new Dictionary<string, Control>();
        private ClientConfigurationManager clientConfig = null;
        public GeneralOptionsControl(ClientConfigurationManager clientConfig)
        {
            InitializeComponent();
            this.clientConfig = clientConfig;
            // The stored autostart value is replaced by the platform's actual state before
            // loading, so the check box shows what the system does rather than what was last
            // saved.
            this.clientConfig.clientOptions["autostart"] = (PlatformDispatcher.GetUtils().IsAutoStarting()) ? "on" : "off";
            OptionControlMapping["autostart"] = cbAutoStart;
            OptionControlMapping["shortcut"] = cbShortcut;
            OptionControlMapping["shortcutkey"] = cbShortcutKey;
            OptionControlMapping["bgindexing"] = cbIndex;
            OptionControlMapping["bgindexinterval"] = cbIndexInterval;
            OptionControlMapping["searchastyped"] = cbSearchType;
            LoadOptions();
        }
        private void LoadOptions()
        {
            // Only these keys can be chosen as the hotkey; a stored value outside the list leaves
            // the combo with no selection.
            Keys[] validHotKeys = new Keys[]{Keys.C,Keys.S,Keys.G,Keys.H,Keys.J,Keys.K,Keys.L};
            foreach (Keys k in validHotKeys)
            {
                cbShortcutKey.Items.Add(k);
            }
            // Interval used when no stored value exists: 10 minutes.
            TimeSpan nextStart = new TimeSpan(0,10,0);            
            foreach (String key in OptionControlMapping.Keys)
            { 
                // Missing or empty values leave the control at its designer default.
                if (clientConfig.clientOptions[key] == null ||clientConfig.clientOptions[key]=="") continue;
                // A check box is only ever set to checked here; any value other than "on" leaves
                // it unchecked.
                if (OptionControlMapping[key] is CheckBox && clientConfig.clientOptions[key] == "on")
                    (OptionControlMapping[key] as CheckBox).Checked = true;
                // The interval is stored as ticks, so "6000000000" gives 10 minutes, and a
                // non-numeric value makes long.Parse throw. It is held in nextStart and applied
                // only after the choice list is set below.
                if (OptionControlMapping[key] is TimeSpanComboBox)
                        nextStart = new TimeSpan(long.Parse(clientConfig.clientOptions[key]));
                else if (OptionControlMapping[key] is ComboBox)
                {
                    ComboBox cbMapping = OptionControlMapping[key] as ComboBox;
                    for (int i = 0; i < cbMapping.Items.Count; i++)
                    {
                        // Matching is by the item's text: a stored "K" selects index 5.
                        if (cbMapping.Items[i].ToString() == clientConfig.clientOptions[key])
                        {
                            cbMapping.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
            TimeSpan[] t = new TimeSpan[]{
                new TimeSpan(0, 5,0),                
                new TimeSpan(0, 10,0),
                new TimeSpan(0, 20,0),
                new TimeSpan(0, 30,0),
                new TimeSpan(0, 60,0)
            };
            cbIndexInterval.SetValues(t, nextStart);
        }
        public void SaveOptions()
        {
            foreach (String key in OptionControlMapping.Keys)
            {
                if (OptionControlMapping[key] is CheckBox)
                    clientConfig.clientOptions[key] = (OptionControlMapping[key] as CheckBox).Checked ? "on" : "off";
                if (OptionControlMapping[key] is TimeSpanComboBox)
                    clientConfig.clientOptions[key] = (OptionControlMapping[key] as TimeSpanComboBox).TimeSpanValue.Ticks.ToString();
                else if (OptionControlMapping[key] is ComboBox)
                    clientConfig.clientOptions[key] = Convert.ToString((OptionControlMapping[key] as ComboBox).SelectedItem);
            }
            // Autostart for the application executable is set or cleared to match the check box.
            PlatformDispatcher.GetUtils().SetAutoStart(clientConfig.AppExecutable, (OptionControlMapping["autostart"] as CheckBox).Checked);
        }

    }
}
