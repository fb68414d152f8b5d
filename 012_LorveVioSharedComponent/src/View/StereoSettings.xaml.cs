/*
 * A modal window lets the user pick a stereo rendering mode, which is stored in the registry as an
 * integer bitfield. Each registry access picks its hive: the current-user hive if it holds the
 * configuration key, otherwise the local-machine hive. showStereoDialog fills the combo box, loads
 * the stored value into it and shows the dialog. If the key is missing or an exception is thrown,
 * it opens the controller's configuration instead. Confirming writes the selection back and keeps
 * the stored eye-swap flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using log4net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using LorveVio.SharedComponent.Controller;

namespace LorveVio.SharedComponent.View
{
    /// <summary>
    /// Interaction logic for StereoSettings.xaml
    /// </summary>
    public partial class StereoSettings : Window
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Base key of the named configurations. Its CurrentDefault value names the subkey whose
        /// Render key holds StereoMode.
        /// </summary>
        private const String userkey_setting = @"Software\EON Reality\EON\UserSettings\7.0\Configurations";

        /// <summary>
        /// Set by the second constructor and used by button1_Click.
        /// </summary>
        private LorveVioController _controller;

        public StereoSettings()
        {
            InitializeComponent();
        }

        public StereoSettings(LorveVioController exp)
        {
            InitializeComponent();
            this._controller = exp;
        }

        /// <summary>
        /// Checks the current-user hive first, then the local-machine hive, and reports whether
        /// either one has the configuration key.
        /// </summary>
        private bool user_setting_exist()
        {
            RegistryKey currentUserKey = Registry.CurrentUser;
            RegistryKey hklm = Registry.LocalMachine;
            RegistryKey currentconfig = currentUserKey.OpenSubKey(userkey_setting);
            if (currentconfig == null)
            {
                currentconfig = hklm.OpenSubKey(userkey_setting);
                if (currentconfig == null)
                {
                    log.Debug("Unable to retrieve EON Configuration settings (registry)");
                    return false;
                }
            }
            currentconfig.Close();
            return true;
        }

        /// <summary>
        /// Returns the hive itself, not the opened subkey, so callers open userkey_setting again
        /// beneath it. Returns null when neither hive has the key.
        /// </summary>
        private RegistryKey RootKey()
        {
            RegistryKey currentUserKey = Registry.CurrentUser;
            RegistryKey hklm = Registry.LocalMachine;
            RegistryKey currentconfig = currentUserKey.OpenSubKey(userkey_setting);
            if (currentconfig == null)
            {
                currentconfig = hklm.OpenSubKey(userkey_setting);
                if (currentconfig == null)
                {
                    return null;
                }
                return hklm;
            }
            return currentUserKey;
        }

        public void InitializeStereoModeControl()
        {
            // The Ids are the low-three-bit mode codes, so they match the masked value that
            // InitializeStereoMode assigns to SelectedValue.
            List<ComboData> ls = new List<ComboData>();
            ls.Add(new ComboData() { Id = (int)eGLRMSTEREO.GLRMSTEREO_NONE, Value = "None"});
            ls.Add(new ComboData() { Id = (int)eGLRMSTEREO.GLRMSTEREO_QUADBUFFER, Value = "QuadBuffer"});
            ls.Add(new ComboData() { Id = (int)eGLRMSTEREO.GLRMSTEREO_ABOVE_BELOW, Value = "Above/Below"});
            ls.Add(new ComboData() { Id = (int)eGLRMSTEREO.GLRMSTEREO_INTERLEAVED, Value = "InterLeaved"});
            ls.Add(new ComboData() { Id = (int)eGLRMSTEREO.GLRMSTEREO_STEREODISPLAY, Value = "Stereo Display"});
            this.comboBox1.ItemsSource = ls;
            this.comboBox1.DisplayMemberPath = "Value";
            this.comboBox1.SelectedValuePath = "Id";
        }

        /// <summary>
        /// Must run after InitializeStereoModeControl so there are items to match. The mask drops
        /// the swap-eyes bit: a stored 0x00A (Above/Below with swap) gives 0x002. A value that
        /// matches no item leaves nothing selected.
        /// </summary>
        public  void InitializeStereoMode()
        {
            int value = this.GetStereoModeValueRegistrySetting() & (int)eGLRMSTEREO.GLRMSTEREO_MASK;
            this.comboBox1.SelectedValue = value;
        }

        /// <summary>
        /// Reads in two steps: first CurrentDefault from the configuration key, then StereoMode as
        /// an int from that configuration's Render subkey. Throws when neither hive has the key.
        /// </summary>
        private int GetStereoModeValueRegistrySetting()
        {
            RegistryKey rkey = this.RootKey();
            if (rkey == null)
            {
                throw new Exception();
            }
            RegistryKey eonconfigsetting = rkey.OpenSubKey(userkey_setting);
            String CurrentDefault = (String)eonconfigsetting.GetValue("CurrentDefault");
            eonconfigsetting.Close();

            String CurrentDefaultUserkey_setting = @"Software\EON Reality\EON\UserSettings\7.0\Configurations\" + CurrentDefault + @"\Render";
            eonconfigsetting = rkey.OpenSubKey(CurrentDefaultUserkey_setting);
            int StereoMode = 0;
            StereoMode = (int)eonconfigsetting.GetValue("StereoMode");
            eonconfigsetting.Close();
            return StereoMode;
        }

        /// <summary>
        /// Follows the same two-step path as the reader, but opens the Render subkey writable, so
        /// the chosen hive must allow writes.
        /// </summary>
        private void SetStereoModeValueRegistrySetting(int newvalue)
        {
            RegistryKey rkey = this.RootKey();
            if (rkey == null)
            {
                throw new Exception();
            }
            RegistryKey eonconfigsetting = rkey.OpenSubKey(userkey_setting);
            String CurrentDefault = (String)eonconfigsetting.GetValue("CurrentDefault");
            eonconfigsetting.Close();

            String CurrentDefaultUserkey_setting = @"Software\EON Reality\EON\UserSettings\7.0\Configurations\" + CurrentDefault + @"\Render";
            eonconfigsetting = rkey.OpenSubKey(CurrentDefaultUserkey_setting, true);
            eonconfigsetting.SetValue("StereoMode", newvalue);
            eonconfigsetting.Close();
        }

        /// <summary>
        /// Keeps the stored swap-eyes bit only when a real mode is chosen, and choosing None writes
        /// 0. For example, a stored 0x009 with Above/Below selected gives 0x008 | 0x002 = 0x00A. A
        /// selection is required, because SelectedValue is unboxed to int.
        /// </summary>
        public void SetStereoMode()
        {
            int originValue = this.GetStereoModeValueRegistrySetting();
            int newValue = (int)eGLRMSTEREO.GLRMSTEREO_NONE;
            if ((int)this.comboBox1.SelectedValue != (int)eGLRMSTEREO.GLRMSTEREO_NONE)
            {
                if ((originValue & (int)eGLRMSTEREO.GLRMSTEREO_SWAPEYES_BIT) != 0)
                {
                    newValue |= (int)eGLRMSTEREO.GLRMSTEREO_SWAPEYES_BIT;
                }
            }
            newValue |= (int)this.comboBox1.SelectedValue;
            this.SetStereoModeValueRegistrySetting(newValue);
        }

        /// <summary>
        /// Returns true on every path, and failures are only logged. ShowDialog blocks until the
        /// window closes.
        /// </summary>
        public bool showStereoDialog(LorveVioController _EonController)
        {
            this.InitializeStereoModeControl();

            try
            {
                if (this.user_setting_exist())
                {
                    this.InitializeStereoMode();
                    this.ShowDialog();
                    return true;
                }
                else
                    log.Error("Unable to access user setting in EON config session of registry");
            }
            catch (Exception ex)
            {
                log.Error("Exception when accessing EON Configuration", ex);
            }
            // Reached only after a missing key or an exception, because the path that shows the
            // dialog returns first.
            _EonController.OpenEonConfiguration();
            return true;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Lets the user edit the configuration outside this window, then reloads the combo box
            // in case CurrentDefault or StereoMode changed.
            this._controller.OpenEonConfiguration();
            this.InitializeStereoMode();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            // Saves before closing, so an exception from the write propagates and the window stays
            // open.
            this.SetStereoMode();
            this.Close();
        }

        /// <summary>
        /// Row type for the combo box; DisplayMemberPath binds to Value and SelectedValuePath binds
        /// to Id.
        /// </summary>
        public class ComboData
        {
            public int Id { get; set; }
            public String Value { get; set; }
        }

        /// <summary>
        /// The low three bits (MASK) select the mode, and bit 3 swaps the eyes.
        /// </summary>
        enum eGLRMSTEREO
        {
            GLRMSTEREO_NONE = 0x000,

            GLRMSTEREO_QUADBUFFER       = 0x001,
            GLRMSTEREO_ABOVE_BELOW      = 0x002,
            GLRMSTEREO_INTERLEAVED      = 0x003,
            GLRMSTEREO_STEREODISPLAY    = 0x004,

            GLRMSTEREO_MASK             = 0x007,
            GLRMSTEREO_SWAPEYES_BIT     = 0x008,

            GLRMSTEREO_FORCE_DWORD      = 0x7fffffff
        };
    }
}
