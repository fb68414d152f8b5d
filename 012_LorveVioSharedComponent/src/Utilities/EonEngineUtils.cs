using System;
using System.Reflection;
using log4net;
using Microsoft.Win32;

namespace LorveVio.SharedComponent.Utilities
{
    /// <summary>
    /// Manages engine render settings (GL, shader language, stereo mode) stored in the registry
    /// </summary>
    public class EonEngineUtils
    {
        // Registry configuration
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly string configurationPath = @"HKEY_CURRENT_USER\Software\EON Reality\EON\UserSettings\9.0\Configurations\";
        /// <summary>
        /// Read once, when the class is first used, so a profile switched later is not picked up in
        /// this process. A missing key yields null, which falls back to "Default".
        /// </summary>
        private static readonly object currentProfile = Registry.GetValue(configurationPath, "CurrentDefault", "Default");
        /// <summary>
        /// For example, with no CurrentDefault value this ends in "Configurations\Default\Render".
        /// </summary>
        private static readonly string renderSettingsPath = configurationPath + (currentProfile == null ? "Default" : currentProfile) + @"\Render";

        // Registry getter and setter

        /// <summary>
        /// Get or set whether to enable GL (Graphics Library, normally it works better and faster)
        /// </summary>
        public static int EnableGL
        {
            get
            {
                //if EnableGL is not present by default 1   
                int result = 0;
                try
                {
                    // The default of 1 applies when the value does not exist. A missing key returns
                    // null, which also falls back to 1.
                    result = Convert.ToInt32(Registry.GetValue(renderSettingsPath, "EnableGL", 1) ?? 1);
                }
                catch (Exception ex)
                {
                    // On failure the getter returns 0.
                    log.Error("An exception is thrown while attempting to retrieve value of EnableGL!", ex);
                }
                return result;
            }

            set
            {
                try
                {
                    // Registry.SetValue creates the Render key if it does not exist yet.
                    Registry.SetValue(renderSettingsPath, "EnableGL", value, RegistryValueKind.DWord);
                }
                catch (Exception ex)
                {
                    log.Error("An exception is thrown while attempting to update value of EnableGL!", ex);
                }
            }
        }        

        /// <summary>
        /// Get or set the type of shaders to use: 0 for HLSL, 1 for GLSL
        /// </summary>
        public static int ShaderLanguage
        {
            get
            {
                int result = 0;
                try
                {
                    // As with EnableGL, the default 1 (GLSL) applies when the value does not
                    // exist, and a missing key also falls back to 1.
                    result = Convert.ToInt32(Registry.GetValue(renderSettingsPath, "ShaderLanguage", 1) ?? 1);
                }
                catch (Exception ex)
                {
                    log.Error("An exception is thrown while attempting to retrieve value of ShaderLanguage!", ex);
                }
                return result;
            }

            set
            {
                try
                {
                    Registry.SetValue(renderSettingsPath, "ShaderLanguage", value, RegistryValueKind.DWord);
                }
                catch (Exception ex)
                {
                    log.Error("An exception is thrown while attempting to update value of ShaderLanguage!", ex);
                }
            }
        }        

        /// <summary>
        /// Get or set stereo mode to use. Negative values use "EnableStereo" for stereo mode, hence rendered unsupported in Leonardo
        /// </summary>
        public static int StereoMode
        {
            get
            {
                int result = 0;
                try
                {
                    // A missing value reads as 0, the same as stereo disabled.
                    result = Convert.ToInt32(Registry.GetValue(renderSettingsPath, "StereoMode", 0));
                }
                catch (Exception ex)
                {
                    log.Error("An exception is thrown while attempting to retrieve value of stereo mode!", ex);
                }
                return result;
            }
            set
            {
                try
                {
                    // Negative values are dropped without a write, so the previously stored mode
                    // stays in the registry.
                    if (value >= 0)  // otherwise skip due to unsupportability of "EnableStereo" in Leonardo
                        Registry.SetValue(renderSettingsPath, "StereoMode", value, RegistryValueKind.DWord);
                }
                catch (Exception ex)
                {
                    log.Error("An exception is thrown while attempting to update stereo mode!", ex);
                }
            }
        }        

        /// <summary>
        /// Disable stereo mode
        /// </summary>
        public static void DisableStereo()
        {
            // 0 means stereo is off.
            StereoMode = 0;
        }

        /// <summary>
        /// Set default stereo mode
        /// </summary>
        public static void EnableDefaultSettings()
        {
            // Nothing is stored, so StereoMode afterwards reads back whatever mode was last
            // written.
            StereoMode = -1; // indicating "EnableStereo" setting, which is not written to the registry
        }

        /// <summary>
        /// Set quad buffer stereo mode
        /// </summary>
        public static void EnableQuadbufferSettings()
        {
            StereoMode = 1;
        }

        /// <summary>
        /// Set above below stereo mode
        /// </summary>
        public static void EnableAboveBelowSettings()
        {
            StereoMode = 2;
        }

        /// <summary>
        /// Set interleaved stereo mode
        /// </summary>
        public static void EnableInterleavedSettings()
        {
            StereoMode = 3;
        }        

        /// <summary>
        /// Set left right stereo mode
        /// </summary>
        public static void EnableLeftRightSettings()
        {
            StereoMode = 5;
        }        
    }
}
