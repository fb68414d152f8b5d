/*
 * Builds the folder paths of a machine-wide and a per-user content repository and their
 * subfolders, and exposes each repository on the network as a UNC path. The local paths are only
 * string combinations of special folders. The shared getters work through WMI: they look up an
 * existing Win32_Share for the folder, create one under a fixed name if none is found, grant
 * Everyone read access on both the NTFS folder and the share, and then return \\machine\share.
 * Every Shared* subfolder property reads one of the two shared getters, so each access repeats
 * that WMI and permission work. Failures inside those steps are logged at debug level instead of
 * being thrown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;

namespace LorveVio.Control.ContentRepository
{
    /// <summary>
    /// The class holds no state besides the logger, so every property recomputes its value on each
    /// read and nothing is cached between calls.
    /// </summary>
    public static class Configurations
    {
        /// <summary>
        /// The logger is keyed to this class's type, found by reflection on the current method, so
        /// the field needs no literal type name.
        /// </summary>
        static readonly log4net.ILog log = log4net.LogManager.GetLogger
        (MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Machine-wide root under the common application data folder; the getter only builds the
        /// string and neither creates nor checks the folder.
        /// </summary>
        public static string RepositoryPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "ObdaTec\\repository.8.0");
            }
        }
        /// <summary>
        /// Per-user root under local application data, so two users on one machine get different
        /// roots.
        /// </summary>
        public static string UserRepositoryPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "ObdaTec\\repository");
            }
        }

        /// <summary>
        /// This getter has side effects: reading it may create a network share and always tries to
        /// change folder and share permissions, which needs matching rights on the machine. Without
        /// them the steps fail, are logged, and a path is still returned.
        /// </summary>
        public static string SharedRepositoryPath
        {
            get
            {
                // Null here means no existing share points at exactly this folder string; a share
                // found under any name is reused, and the Create step is skipped.
                String shareName = Configurations.GetDirectorySharedName(Configurations.RepositoryPath);
                       
                try
                {
                    if (String.IsNullOrEmpty(shareName))
                    {
                        // This directory is not SHARED
                        shareName = "EONEXPREPOSITORY";
                        // Asks WMI to create a share of the repository folder under the fixed
                        // name.
                        ManagementClass managementClass = new ManagementClass("Win32_Share");
                        ManagementBaseObject methodParameters = managementClass.GetMethodParameters("Create");

                        methodParameters["Path"] = Configurations.RepositoryPath;
                        methodParameters["Name"] = shareName;
                        methodParameters["Type"] = 0;

                        ManagementBaseObject result = managementClass.InvokeMethod("Create", methodParameters, null);
                        // A ReturnValue of 0, and any code not listed below, falls through the
                        // switch without a log entry. Listed codes are only logged, and execution
                        // goes on to the permission steps whatever the result.
                        uint returnValue = System.Convert.ToUInt32(result["ReturnValue"]);
                        switch (returnValue)
                        {
                            case 2:
                                log.Debug("Unable to create shared directory: Access Denied.");
                                break;
                            case 8:
                                log.Debug("Unable to create shared directory: Unknown Failure.");
                                break;
                            case 9:
                                log.Debug("Unable to create shared directory: Invalid Name.");
                                break;
                            case 10:
                                log.Debug("Unable to create shared directory: Invalid Level.");
                                break;
                            case 21:
                                log.Debug("Unable to create shared directory: Invalid Parameter.");
                                break;
                            case 22:
                                // The lookup above matches by path, not by name, so this code
                                // comes back when the fixed name already belongs to a share of
                                // another folder; the steps below then change the permissions of
                                // that other share.
                                log.Debug("Unable to create shared directory: Duplicate Share.");
                                break;
                            case 23:
                                log.Debug("Unable to create shared directory: Redirected Path.");
                                break;
                            case 24:
                                log.Debug("Unable to create shared directory: Unknown Device or Directory.");
                                break;
                            case 25:
                                log.Debug("Unable to create shared directory: Net Name Not Found.");
                                break;
                        }
                    }

                    // Adds an allow rule for Everyone with read-and-execute rights, inherited by
                    // subfolders and files. If the folder is missing, GetAccessControl throws and
                    // every remaining step in the try block is skipped.
                    DirectoryInfo directoryInfo = new DirectoryInfo(Configurations.RepositoryPath);
                    DirectorySecurity directorySecurity = directoryInfo.GetAccessControl();

                    directorySecurity.AddAccessRule(new FileSystemAccessRule("Everyone", FileSystemRights.ReadAndExecute,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        AccessControlType.Allow));
                    // The change reaches the disk only here; AddAccessRule edits just the
                    // in-memory copy.
                    directoryInfo.SetAccessControl(directorySecurity);


                    // Resolves the Everyone account to its SID, which the WMI trustee needs in
                    // binary form. If the name cannot be translated, Translate throws and the
                    // share permissions stay unchanged.
                    NTAccount account = new NTAccount("Everyone");
                    SecurityIdentifier identifier = (SecurityIdentifier)
                        account.Translate(typeof(SecurityIdentifier));

                    // The buffer is sized to the SID's exact binary length and filled from offset
                    // 0.
                    byte[] SID = new byte[identifier.BinaryLength];
                    identifier.GetBinaryForm(SID, 0);

                    // The trustee, access entry and security descriptor are built as in-memory WMI
                    // objects and reach the system only through the SetShareInfo call below.
                    ManagementObject trustee = new ManagementClass(new ManagementPath("Win32_Trustee"), null);
                    trustee["Name"] = "Everyone";
                    trustee["SID"] = SID;

                    ManagementObject ace = new ManagementClass(new ManagementPath("Win32_Ace"), null);
                    // The access mask is a fixed bit value, and the inheritance flags match the
                    // ones used on the NTFS rule above.
                    ace["AccessMask"] = 1179817;
                    ace["AceFlags"] = AceFlags.ObjectInherit | AceFlags.ContainerInherit;
                    ace["AceType"] = AceType.AccessAllowed;
                    ace["Trustee"] = trustee;

                    ManagementObject securityDescriptor = new ManagementClass(
                        new ManagementPath("Win32_SecurityDescriptor"), null);
                    securityDescriptor["ControlFlags"] = 4; //SE_DACL_PRESENT 
                    // The DACL array holds this single entry for Everyone.
                    securityDescriptor["DACL"] =  new object[] { ace };
                   
                    ManagementClass mc = new ManagementClass("Win32_Share");
                    // Object path of the share by name; for the default name it ends in
                    // Win32_Share.Name='EONEXPREPOSITORY'. It targets whichever share bears
                    // shareName, whatever folder that share points at.
                    ManagementObject share = new ManagementObject(mc.Path + ".Name='" + shareName + "'");
                    // Arguments are positional: Int32.MaxValue first, null second, and the
                    // descriptor last. No log entry is written for the method's result.
                    share.InvokeMethod("SetShareInfo",new Object[] {Int32.MaxValue, null, securityDescriptor});
                }
                catch (Exception ex)
                {
                    // Exceptions are only logged at debug level, and the caller still receives a
                    // path.
                    log.Debug("An exception is thrown in attempt to retrieve SharedUserRepositoryPath.", ex);
                }

                // The path is built from the machine name even when creation or the permission
                // steps failed, so it may name a share that does not exist. Example: machine HOST
                // with no prior share gives \\HOST\EONEXPREPOSITORY.
                return @"\\" + Environment.MachineName + @"\" + shareName;
            }
        }

        /// <summary>
        /// Runs the same sequence as SharedRepositoryPath on the per-user folder. The share name is
        /// fixed for the whole machine, so while one user's folder holds it, another user's Create
        /// reports Duplicate Share, and the permission steps then act on the first user's share.
        /// </summary>
        public static string SharedUserRepositoryPath
        {
            get
            {
                // Looks up a share by this user's own local folder path.
                String shareName = Configurations.GetDirectorySharedName(Configurations.UserRepositoryPath);
                        
                try
                {
                    if (String.IsNullOrEmpty(shareName))
                    {
                        // This directory is not SHARED
                        shareName = "EONEXPUSERREPOSITORY";
                        // These Create arguments differ from the machine-wide getter only in path
                        // and name.
                        ManagementClass managementClass = new ManagementClass("Win32_Share");
                        ManagementBaseObject methodParameters = managementClass.GetMethodParameters("Create");

                        methodParameters["Path"] = Configurations.UserRepositoryPath;
                        methodParameters["Name"] = shareName;
                        methodParameters["Type"] = 0;

                        ManagementBaseObject result = managementClass.InvokeMethod("Create", methodParameters, null);
                        // Only the listed codes are logged; success and unlisted codes pass
                        // silently.
                        uint returnValue = System.Convert.ToUInt32(result["ReturnValue"]);
                        switch (returnValue)
                        {
                            case 2:
                                log.Debug("Unable to create shared directory: Access Denied.");
                                break;
                            case 8:
                                log.Debug("Unable to create shared directory: Unknown Failure.");
                                break;
                            case 9:
                                log.Debug("Unable to create shared directory: Invalid Name.");
                                break;
                            case 10:
                                log.Debug("Unable to create shared directory: Invalid Level.");
                                break;
                            case 21:
                                log.Debug("Unable to create shared directory: Invalid Parameter.");
                                break;
                            case 22:
                                log.Debug("Unable to create shared directory: Duplicate Share.");
                                break;
                            case 23:
                                log.Debug("Unable to create shared directory: Redirected Path.");
                                break;
                            case 24:
                                log.Debug("Unable to create shared directory: Unknown Device or Directory.");
                                break;
                            case 25:
                                log.Debug("Unable to create shared directory: Net Name Not Found.");
                                break;
                        }
                    }

                    // Grants Everyone read access, inherited below it, on this user's local
                    // folder.
                    DirectoryInfo directoryInfo = new DirectoryInfo(Configurations.UserRepositoryPath);
                    DirectorySecurity directorySecurity = directoryInfo.GetAccessControl();

                    directorySecurity.AddAccessRule(new FileSystemAccessRule("Everyone", FileSystemRights.ReadAndExecute,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        AccessControlType.Allow));
                    directoryInfo.SetAccessControl(directorySecurity);


                    // Translation failure throws here and skips the share permission step.
                    NTAccount account = new NTAccount("Everyone");
                    SecurityIdentifier identifier = (SecurityIdentifier)
                        account.Translate(typeof(SecurityIdentifier));

                    byte[] SID = new byte[identifier.BinaryLength];
                    identifier.GetBinaryForm(SID, 0);

                    ManagementObject trustee = new ManagementClass(new ManagementPath("Win32_Trustee"), null);
                    trustee["Name"] = "Everyone";
                    trustee["SID"] = SID;

                    ManagementObject ace = new ManagementClass(new ManagementPath("Win32_Ace"), null);
                    ace["AccessMask"] = 1179817;
                    ace["AceFlags"] = AceFlags.ObjectInherit | AceFlags.ContainerInherit;
                    ace["AceType"] = AceType.AccessAllowed;
                    ace["Trustee"] = trustee;

                    ManagementObject securityDescriptor = new ManagementClass(
                        new ManagementPath("Win32_SecurityDescriptor"), null);
                    securityDescriptor["ControlFlags"] = 4; //SE_DACL_PRESENT 
                    securityDescriptor["DACL"] =  new object[] { ace };
                   
                    ManagementClass mc = new ManagementClass("Win32_Share");
                    ManagementObject share = new ManagementObject(mc.Path + ".Name='" + shareName + "'");
                    // Applies the descriptor holding only Everyone to the share named shareName.
                    share.InvokeMethod("SetShareInfo",new Object[] {Int32.MaxValue, null, securityDescriptor});
                }
                catch (Exception ex)
                {
                    // The logged exception ends the remaining steps early, and a path is still
                    // returned.
                    log.Debug("An exception is thrown in attempt to retrieve SharedUserRepositoryPath.", ex);
                }

                // Example: machine HOST without a prior share gives \\HOST\EONEXPUSERREPOSITORY.
                return @"\\" + Environment.MachineName + @"\" + shareName;
            }   
        }

        /// <summary>
        /// Returns the name of the first share whose Path equals the given path ignoring case, or
        /// null if none matches or enumeration fails. The match is on exact text, so C:\Data\ does
        /// not match a share on C:\Data.
        /// </summary>
        public static string GetDirectorySharedName(string path)
        {
            string shareFolderName = null;

            try
            {
                ManagementClass managementClass = new ManagementClass("Win32_Share");
                ManagementObjectCollection shares = managementClass.GetInstances();

                foreach (ManagementObject share in shares)
                {
                    string folderPath = Convert.ToString(share["Path"]);
                    // Convert.ToString turns a missing Path into an empty string, which never
                    // matches a non-empty path.
                    if (String.Compare(path, folderPath, true) == 0)
                    {
                        shareFolderName = Convert.ToString(share["Name"]);
                        // Stops at the first match, so if several shares point at the folder, the
                        // one enumerated first wins.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are swallowed, so the caller sees null and treats the folder as unshared,
                // which makes the shared getters attempt Create.
                log.Debug("An exception is thrown in attempt to GetDirectorySharedName.", ex);
            }

            return shareFolderName;
        }

        /// <summary>
        /// Each kind of subfolder below comes in four variants: machine, user, shared machine and
        /// shared user root, each plus a fixed folder name.
        /// </summary>
        public static string PrototypesPath
        {
            get { return Path.Combine(Configurations.RepositoryPath, "prototypes"); }
        }
        public static string UserPrototypesPath
        {
            get { return Path.Combine(Configurations.UserRepositoryPath, "prototypes"); }
        }
        /// <summary>
        /// Reading any Shared* property first runs the full share-and-permission sequence of its
        /// root getter, then appends the name, giving for example
        /// \\HOST\EONEXPREPOSITORY\prototypes.
        /// </summary>
        public static string SharedPrototypesPath
        {
            get { return Path.Combine(Configurations.SharedRepositoryPath, "prototypes"); }
        }
        /// <summary>
        /// Runs the per-user share sequence on every read.
        /// </summary>
        public static string SharedUserPrototypesPath
        {
            get { return Path.Combine(Configurations.SharedUserRepositoryPath, "prototypes"); }
        }
        public static string ThumbnailsPath
        {
            get { return Path.Combine(Configurations.RepositoryPath, "thumbnails"); }
        }
        public static string UserThumbnailsPath
        {
            get { return Path.Combine(Configurations.UserRepositoryPath, "thumbnails"); }
        }
        public static string SharedThumbnailsPath
        {
            get { return Path.Combine(Configurations.SharedRepositoryPath, "thumbnails"); }
        }
        public static string SharedUserThumbnailsPath
        {
            get { return Path.Combine(Configurations.SharedUserRepositoryPath, "thumbnails"); }
        }
        /// <summary>
        /// Videos follow the same four-variant pattern.
        /// </summary>
        public static string VideosPath
        {
            get { return Path.Combine(Configurations.RepositoryPath, "videos"); }
        }
        public static string UserVideosPath
        {
            get { return Path.Combine(Configurations.UserRepositoryPath, "videos"); }
        }
        public static string SharedVideosPath
        {
            get { return Path.Combine(Configurations.SharedRepositoryPath, "videos"); }
        }
        public static string SharedUserVideosPath
        {
            get { return Path.Combine(Configurations.SharedUserRepositoryPath, "videos"); }
        }
        public static string PresentationsPath
        {
            get { return Path.Combine(Configurations.RepositoryPath, "presentations"); }
        }
        public static string UserPresentationsPath
        {
            get { return Path.Combine(Configurations.UserRepositoryPath, "presentations"); }
        }
        public static string SharedPresentationsPath
        {
            get { return Path.Combine(Configurations.SharedRepositoryPath, "presentations"); }
        }
        public static string SharedUserPresentationsPath
        {
            get { return Path.Combine(Configurations.SharedUserRepositoryPath, "presentations"); }
        }
        /// <summary>
        /// Environment folders follow the same four-variant pattern.
        /// </summary>
        public static string EnvironmentsPath
        {
            get { return Path.Combine(Configurations.RepositoryPath, "environments"); }
        }
        public static string UserEnvironmentsPath
        {
            get { return Path.Combine(Configurations.UserRepositoryPath, "environments"); }
        }
        public static string SharedEnvironmentsPath
        {
            get { return Path.Combine(Configurations.SharedRepositoryPath, "environments"); }
        }
        public static string SharedUserEnvironmentsPath
        {
            get { return Path.Combine(Configurations.SharedUserRepositoryPath, "environments"); }
        }
        public static string AudiosPath
        {
            get { return Path.Combine(Configurations.RepositoryPath, "audios"); }
        }
        public static string UserAudiosPath
        {
            get { return Path.Combine(Configurations.UserRepositoryPath, "audios"); }
        }
        public static string SharedAudiosPath
        {
            get { return Path.Combine(Configurations.SharedRepositoryPath, "audios"); }
        }
        public static string SharedUserAudiosPath
        {
            get { return Path.Combine(Configurations.SharedUserRepositoryPath, "audios"); }
        }
        /// <summary>
        /// The folder name is "simulations" although the property names are singular.
        /// </summary>
        public static string SimulationPath
        {
            get { return Path.Combine(Configurations.RepositoryPath, "simulations"); }
        }
        public static string UserSimulationPath
        {
            get { return Path.Combine(Configurations.UserRepositoryPath, "simulations"); }
        }
        public static string SharedSimulationPath
        {
            get { return Path.Combine(Configurations.SharedRepositoryPath, "simulations"); }
        }
        public static string SharedUserSimulationPath
        {
            get { return Path.Combine(Configurations.SharedUserRepositoryPath, "simulations"); }
        }
        /// <summary>
        /// The folder name is "applications" although the property names are singular.
        /// </summary>
        public static string ApplicationPath
        {
            get { return Path.Combine(Configurations.RepositoryPath, "applications"); }
        }
        public static string UserApplicationPath
        {
            get { return Path.Combine(Configurations.UserRepositoryPath, "applications"); }
        }
        public static string SharedApplicationPath
        {
            get { return Path.Combine(Configurations.SharedRepositoryPath, "applications"); }
        }
        public static string SharedUserApplicationPath
        {
            get { return Path.Combine(Configurations.SharedUserRepositoryPath, "applications"); }
        }
        /// <summary>
        /// Archived applications live in a sibling "archive" folder, not inside the applications
        /// folder.
        /// </summary>
        public static string ArchivedApplicationPath
        {
            get { return Path.Combine(Configurations.RepositoryPath, "archive"); }
        }
        public static string UserArchivedApplicationPath
        {
            get { return Path.Combine(Configurations.UserRepositoryPath, "archive"); }
        }
        public static string SharedArchivedApplicationPath
        {
            get { return Path.Combine(Configurations.SharedRepositoryPath, "archive"); }
        }
        /// <summary>
        /// Like every Shared* property, this triggers the share and permission work on each read.
        /// </summary>
        public static string SharedUserArchivedApplicationPath
        {
            get { return Path.Combine(Configurations.SharedUserRepositoryPath, "archive"); }
        }
    }
}
