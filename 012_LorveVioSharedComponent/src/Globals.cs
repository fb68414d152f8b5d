#region

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using LorveVio.SharedComponent.View;
using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

#endregion

namespace LorveVio.SharedComponent
{
    public static class Globals
    {
        #region static class

        /// <summary>
        /// Every Extract method skips exactly this many characters (10) from the start of its
        /// argument without checking that they match, so callers should pass strings that
        /// CheckArgument classified as customprotocol.
        /// </summary>
        public const string CUSTOM_PROTOCOL = "creator://";
        /// <summary>
        /// Includes the leading dot, unlike the extension argument GetRandomFileName expects.
        /// </summary>
        public const string EESceneFileExt = ".eos";

        #region

        // parameters
        public enum LoadProtocol
        {
            local_file,
            customprotocol,
            httpprotocol,
            httpsprotocol,
            unknown,
        }

        public enum NavMode
        {
            ThreeDOrbit,
            ThreeDWalk,
            TwoDView
        }

        /// <summary>
        /// Win32 import; MarshalAs turns the native BOOL into a bool, and the out int receives the
        /// connection flags.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("wininet.dll", EntryPoint="InternetGetConnectedState")]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Bool)]
        public static extern bool InternetGetConnectedState(out int DescriptionAttribute, int ReservedValue);

        #endregion parameters

        #region delegates

        #endregion delegates

        public static LoadProtocol CheckArgument(string path)
        {
            // A null path throws inside the try and is swallowed, so null is also reported as
            // local_file.
            try
            {
                if (path.StartsWith("http://"))
                    return LoadProtocol.httpprotocol;
                else if (path.StartsWith("https://"))
                    return LoadProtocol.httpsprotocol;
                else if (path.StartsWith(CUSTOM_PROTOCOL))
                    return LoadProtocol.customprotocol;
            }
            catch (Exception)
            {
            }
            return LoadProtocol.local_file;
        }

        public static int ExtractSceneIdForLoading(string url)
        {
            var urlPath = url.Substring(CUSTOM_PROTOCOL.Length);
            var pattern = @"^environment_\d+";
            // Anchored only at the start, so any text after the digits is allowed.
            if (Regex.IsMatch(urlPath, pattern) == false)
            {
                return -1;
            }

            // Unanchored, but the check above guarantees that the first match is the leading
            // environment_ id.
            var idRegex = new Regex(patternEnvironment + @"([0-9]+)");
            var idMatch = idRegex.Match(urlPath);

            if (idMatch.Success)
            {
                var result = 0;
                // TryParse fails on values above Int32.MaxValue, so environment_99999999999 also
                // returns -1.
                bool flag = Int32.TryParse(idMatch.Groups[1].Value, out result);
                if (flag)
                    return result;
                else
                    return -1;
            }
            else
                return -1;
        }

        public static int ExtractPrototypeIdForLoading(string url)
        {
            var urlPath = url.Substring(CUSTOM_PROTOCOL.Length);
            var pattern = @"^component_\d+";
            if (Regex.IsMatch(urlPath, pattern) == false)
            {
                return -1;
            }

            var idRegex = new Regex(patternVelriRo + @"([0-9]+)");
            var idMatch = idRegex.Match(urlPath);

            if (idMatch.Success)
            {
                var result = 0;
                bool flag = Int32.TryParse(idMatch.Groups[1].Value, out result);
                if (flag)
                    return result;
                else
                    return -1;
            }
            else
                return -1;
        }

        public static int ExtractSimulationIdForLoading(string url)
        {
            var urlPath = url.Substring(CUSTOM_PROTOCOL.Length);
            var pattern = @"^simulation_\d+";
            if (Regex.IsMatch(urlPath, pattern) == false)
            {
                return -1;
            }

            var idRegex = new Regex(patternPelvoVia + @"([0-9]+)");
            var idMatch = idRegex.Match(urlPath);

            if (idMatch.Success)
            {
                var result = 0;
                bool flag = Int32.TryParse(idMatch.Groups[1].Value, out result);
                if (flag)
                    return result;
                else
                    return -1;
            }
            else
                return -1;
        }

        public static int ExtractMeetingIdForJoinMeeting(string url)
        {
            var urlPath = url.Substring(CUSTOM_PROTOCOL.Length);
            var pattern = @"^joinmeeting_\d+/$";
            if (Regex.IsMatch(urlPath, pattern) == false)
            {
                return -1;
            }

            var idRegex = new Regex(patternJoinMeeting + @"([0-9]+)/");
            var idMatch = idRegex.Match(urlPath);

            if (idMatch.Success)
            {
                var result = 0;
                var flag = Int32.TryParse(idMatch.Groups[1].Value, out result);
                if (flag)
                    return result;
                else
                    return -1;
            }
            else
                return -1;
        }
        public static int ExtractMeetingIdForStartMeeting(string customUrl, out int contentID, out int userID)
        {
            var urlPath = customUrl.Substring(CUSTOM_PROTOCOL.Length).Replace("/",string.Empty);
            contentID = -1;
            userID = -1;
            // A Contains test, not a prefix match, decides acceptance; when it fails, both out
            // values stay -1.
            if (urlPath.Contains(patternStartMeeting) == false)
            {
                return -1;
            }

            var startingMeetingArgs = urlPath.Split(new[] { '_' });
            // A part that isn't a valid number sets its out value to 0, the TryParse failure
            // value, not -1.
            Int32.TryParse(startingMeetingArgs[1], out contentID);
            Int32.TryParse(startingMeetingArgs[2], out userID);

            return -1;
        }

        public static bool ExtractApplicationIDForDownload(string customUrl, out int userID, out int eonappid)
        {
            var urlPath = customUrl.Substring(CUSTOM_PROTOCOL.Length).Replace("/",string.Empty);
            userID = -1;
            eonappid = -1;
            if (urlPath.Contains(patternEonApplication) == false)
            {
                return false;
            }

            var downloadAppArgs = urlPath.Split(new[] { '_' });
            // When the first parse fails, short-circuiting skips the second, leaving eonappid at
            // -1 while userID becomes 0.
            if (!Int32.TryParse(downloadAppArgs[1], out userID) ||
                !Int32.TryParse(downloadAppArgs[2], out eonappid))
            {
                return false;
            }

            return true;
        }
        #region Patterns

        /// <summary>
        /// Prefixes for the custom-scheme links; the Extract methods combine them with a digit
        /// capture group or split on the underscore they end with.
        /// </summary>
        public const string patternJoinMeeting = @"joinmeeting_";
        public const string patternStartMeeting = @"startmeeting_";
        public const string patternEnvironment = @"environment_";
        public const string patternEonApplication = @"eonapplication_";
        public const string patternVelriRo = @"component_";
        public const string patternPelvoVia = @"simulation_";
        #endregion
        /// <summary>
        /// Saves the resource under the temp folder with a random name and returns the path, or an
        /// empty string if anything fails, so callers must test for empty rather than catch.
        /// </summary>
        public static string DownloadFileToTempPath(string uri)
        {
            var filePath = string.Empty;
            try
            {
                using (var wc = new WebClient())
                {
                    wc.Credentials = new NetworkCredential("creatoruser", "<password>");
                    filePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + Path.GetExtension(uri));
                    wc.DownloadFile(uri, filePath);
                    return filePath;
                }
            }
            catch (Exception ex)
            {
                log.Error("Error downloading file at " + uri, ex);
                return string.Empty;
            }
        }

        #region

        /// <summary>
        /// Starts EONLicenseTool.exe from the folder of the assembly containing this class, not
        /// necessarily the host executable's folder, and returns without waiting. A missing file or
        /// a failed start is logged and reported in a warning box.
        /// </summary>
        public static void ExecuteLicenseTool()
        {
            try
            {
                var mainAssembly = Assembly.GetExecutingAssembly();
                var location = mainAssembly.Location;
                var path = Path.GetDirectoryName(location);
                path += @"\EONLicenseTool.exe";
                var startInfo = new System.Diagnostics.ProcessStartInfo(path);
                startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                startInfo.UseShellExecute = false;
                var proc = System.Diagnostics.Process.Start(startInfo);
                // Exited is raised only once EnableRaisingEvents is set; OnLicenseToolExited then
                // asks the user to restart.
                proc.Exited += OnLicenseToolExited;
                proc.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                log.Error("Exception when launching license tools", ex);
                MessageBox.Show("Unable to launch License Tool!", "Application Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        static void OnLicenseToolExited(object sender, EventArgs e)
        {
            MessageBox.Show("Please Re-start this application if you have installed a new license.", "Manage Stereo License",
                          MessageBoxButton.OK, MessageBoxImage.Information);
        }
        #endregion

        public delegate void HyperLinkClickHandler();

        /// <summary>
        /// The checkbox means "don't show", so it is the inverse of showMessage: true going in
        /// gives an unchecked box, and a box left checked when the dialog closes sets showMessage
        /// to false. ShowDialog blocks until the user closes the notice.
        /// </summary>
        public static void showCustomMessage(Window window, string displaystring, ref bool showMessage, string hyperlinktext = null)       
        {
            var notifyDialog = new InformationUserSetting();

            if( hyperlinktext != null)
                DisplayHyperlinkInTextBlock(notifyDialog.LabelMessage, displaystring, hyperlinktext);
            else
                DisplayHyperlinkInTextBlock(notifyDialog.LabelMessage, displaystring);

            notifyDialog.DontShowMessage.IsChecked = showMessage ? false: true;
            notifyDialog.Owner = window;
            notifyDialog.ShowDialog();
            showMessage = notifyDialog.DontShowMessage.IsChecked.Value ? false : true;
        }

        /// <summary>
        /// Here the checkbox maps straight to option and takes optionstring as its label. URLs in
        /// the message show as their own text because no hyperlink text is passed.
        /// </summary>
        public static void showCustomMessage(Window window, string displaystring, string optionstring, ref bool option, string window_title = null)
        {
            var notifyDialog = new InformationUserSetting();

            DisplayHyperlinkInTextBlock(notifyDialog.LabelMessage, displaystring);

            notifyDialog.DontShowMessage.IsChecked = option;
            notifyDialog.DontShowMessage.Content = optionstring;
            notifyDialog.Owner = window;
            
            if(window_title != null)
                notifyDialog.Title = window_title;

            notifyDialog.ShowDialog();
            option = notifyDialog.DontShowMessage.IsChecked.Value;
        }

        /// <summary>
        /// Information-only variant: the checkbox is hidden but still takes layout space (Hidden,
        /// not Collapsed), and nothing is returned to the caller.
        /// </summary>
        public static void showCustomMessage(Window window, string displaystring, string hyperlinktext = null, string window_title = null)      
        {
            var notifyDialog = new InformationUserSetting();

            if (hyperlinktext != null)
                DisplayHyperlinkInTextBlock(notifyDialog.LabelMessage, displaystring, hyperlinktext);
            else
                DisplayHyperlinkInTextBlock(notifyDialog.LabelMessage, displaystring);

            if (window_title != null)
                notifyDialog.Title = window_title;
            notifyDialog.DontShowMessage.Visibility = Visibility.Hidden;
            notifyDialog.Owner = window;
            notifyDialog.ShowDialog();
        }


        #region Generate CentralizeString        
        public static void DisplayHyperlinkInTextBlock(TextBlock textBlock, string text, string hyperlinkText = null, HyperLinkClickHandler link_handler = null)
        {
            if (textBlock != null)
                if (!string.IsNullOrWhiteSpace(text))
                {
                    // Cleared first so that a repeated call replaces the content instead of
                    // appending to it.
                    textBlock.Inlines.Clear();
                    Regex r = new Regex(@"http://([\w+?\.\w+])+([a-zA-Z0-9\~\!\@\#\$\%\^\&amp;\*\(\)_\-\=\+\\\/\?\.\:\;\'\,]*)?", RegexOptions.IgnoreCase);
                    MatchCollection mc = r.Matches(text);
                    var int_start = 0;

                    foreach (Match m in mc)
                    {
                        // Searching from the end of the previous match keeps repeated identical
                        // URLs in order and yields the plain text between them.
                        int int_first = text.IndexOf(m.Value, int_start);
                        int int_last = int_first + m.Value.Length;
                        textBlock.Inlines.Add(text.Substring(int_start, int_first - int_start));
                        int_start = int_last;

                        var link = new Hyperlink() { NavigateUri = new Uri(m.Value) };
                        link.Inlines.Add(string.IsNullOrWhiteSpace(hyperlinkText)? m.Value :hyperlinkText);
                        // Without a handler, the link opens in the shell's default program and a
                        // failure shows an error box. With one, the handler runs instead and the
                        // URI is not opened.
                        if (link_handler == null)
                            link.RequestNavigate += (sender, args) =>
                            {
                                try
                                {
                                    Process.Start(new ProcessStartInfo(args.Uri.AbsoluteUri) { UseShellExecute = true });
                                    args.Handled = true;
                                }
                                catch
                                {
                                    MessageBox.Show("Unable to execute your request.", "Internal exception", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            };
                        else
                            link.RequestNavigate += (sender, args) =>
                            {
                                link_handler.Invoke();
                                args.Handled = true;
                            };
                        // Add Hyperlink to TextBlock
                        textBlock.Inlines.Add(link);
                    }

                    // Adds whatever follows the last link, or the whole text when nothing matched.
                    textBlock.Inlines.Add(text.Substring(int_start));
                }
                else
                    textBlock.Text = string.Empty;
        }

        #endregion
        #endregion static class

        #region internet
        /// <summary>
        /// Check if internet connection is available.
        /// meant to use for IP address testing.
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static bool IsInternetAvailable(string ip)
        {
            try
            {
                // Success only means that DNS resolution returned without throwing; any exception,
                // such as for a null argument or an unresolvable name, becomes false.
                Dns.GetHostEntry(ip);
                return true;
            }
            catch (Exception ex)
            {
            }
            return false;
        }
        #endregion internet

        #region system
        /// <summary>
        /// The first registry key that exists decides the result: if the native key exists but
        /// lacks a CurrentVersion string, false is returned without checking the Wow6432Node key.
        /// </summary>
        public static bool IsFlashInstalled()
        {
            //32bit
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Macromedia\FlashPlayer"))
            {
                if (key != null)
                {
                    string version = key.GetValue("CurrentVersion") as string;
                    return !string.IsNullOrEmpty(version);
                }
            }
            
            //64bit
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Macromedia\FlashPlayer"))
            {
                if (key != null)
                {
                    string version = key.GetValue("CurrentVersion") as string;
                    return !string.IsNullOrEmpty(version);
                }
            }

            return false;
        }

        /// <summary>
        /// Concatenates the first processor's ProcessorId with the MAC address of the first
        /// Ethernet adapter; for example, id P plus 001122334455 gives P001122334455. If the WMI
        /// query fails, the id is the MAC alone; with no Ethernet adapter it is the processor id
        /// alone; with neither it is empty.
        /// </summary>
        public static string GenerateMachineID()
        {
            var sMachineId = string.Empty;
            //Need to be in sync with Activation Tool otherwise by pass the activation
            try
            {
                var mbs = new ManagementClass("Win32_Processor");
                var mbsList = mbs.GetInstances();

                foreach (var mo in mbsList)
                {
                    // Always true on the first pass, and with the break only the first processor
                    // is read.
                    if (sMachineId == string.Empty)
                    {
                        sMachineId = mo.Properties["ProcessorId"].Value.ToString();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }

            IPGlobalProperties computerProperties = IPGlobalProperties.GetIPGlobalProperties();
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces(); 
            foreach (var adapter in nics)
            {
                // Only Ethernet-type adapters count, so a machine with only Wi-Fi gets no MAC
                // part.
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    sMachineId += adapter.GetPhysicalAddress().ToString();
                    break;
                }
            }

            return sMachineId;
        }

        #endregion system

        #region GeneratePath
        /// <summary>
        /// The directory is created before returning, so on success the path exists; a random 8.3
        /// name under the temp folder makes collisions unlikely.
        /// </summary>
        public static string GetTempDirectory()
        {
            string directoryPath = Path.GetRandomFileName();
            directoryPath = Path.Combine(Path.GetTempPath(), directoryPath);
            Directory.CreateDirectory(directoryPath);
            return directoryPath;
        }

        /// <summary>
        /// Pass the extension without a dot: "png" gives a random 8.3 name plus ".png", while
        /// EESceneFileExt would produce a double dot. Nothing is created on disk.
        /// </summary>
        public static string GetRandomFileName(string extension)
        {
            return Path.GetRandomFileName() + "." + extension;
        }
        #endregion GeneratePath

        /// <summary>
        /// Logger named after Globals; used by the download and license-tool paths.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
