using _7ZipUtil;
using log4net;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace AlnoRa.ViewModel
{
    /// <summary>
    /// Static helpers for temp directories, recursive copying and zip packaging of presentations.
    /// </summary>
    public class ImportUtility
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static string GetTempDirectory()
        {
            // Get the full name of the newly created Temporary directory.
            string _TempPath = Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            // create the Temporary directory.
            Directory.CreateDirectory(_TempPath);

            return _TempPath;
        }

        /// <summary>
        /// Copies the contents of input directory to output directory
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void CopyAll(string source, string target)
        {
            // Paths are compared as case-insensitive strings, so copying a directory onto itself
            // does nothing. Differently written paths to the same folder are not caught.
            if (source.ToLower() == target.ToLower())
            {
                return;
            }

            // The target is created even when the source does not exist.
            if (!Directory.Exists(target))
            {
                Directory.CreateDirectory(target);
            }

            DirectoryInfo sourceDir = new DirectoryInfo(source);
            DirectoryInfo targetDir = new DirectoryInfo(target);

            if (sourceDir.Exists == false)
            {
                return;
            }

            // Copy each file into its new directory.
            foreach (FileInfo fi in sourceDir.GetFiles())
            {
                Console.WriteLine(@"Copying {0}\{1}", targetDir.FullName, fi.Name);
                // Files already in the target are overwritten.
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in sourceDir.GetDirectories())
            {
                // Each subdirectory is created by name under the target and filled recursively.
                DirectoryInfo nextTargetSubDir =
                    targetDir.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir.FullName, nextTargetSubDir.FullName);
            }
        }

        /// <summary>
        /// Packages converted image sequence into a ZIP archieve
        /// </summary>
        /// <param name="imputFolder">Location of image sequences to be packaged into zip</param>
        /// <returns>Zip file path</returns>
        public static string PackagePresentation(string imputFolder)
        {
            // Zip all files
            string[] filenames = Directory.GetFiles(imputFolder);

            //declaring outFileName so that we can use it to display the filename if error
            string outFileName = string.Empty;
            try
            {
                // The zip sits beside the folder, e.g. "...\EEC_abc" gives "...\EEC_abc.zip".
                outFileName = imputFolder + ".zip";

                // Only top-level files are zipped, in a flat layout, so subdirectories are left
                // out.
                _7ZipUtil.Util.ZipFileWithFlatStructure(filenames, outFileName);
            }
            catch (Exception ex)
            {
                log.Error("ZipImages fail!dir=" + imputFolder);
                log.Error("outFileName=" + outFileName);
                log.Error("Exception = " + ex.ToString());
                return string.Empty;
            }

            return outFileName;
        }

        public static bool UnpackagePresentation(string @file, string dir)
        {
            // Returns false when the archive file is missing or cannot be extracted. The target directory is created
            // if needed.
            if (!File.Exists(@file))
            {
                return false;
            }

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            try
            {
                _7ZipUtil.Util.UnzipFile(@file, dir, string.Empty, false);
            }
            catch (System.Exception e)
            {
                log.Error("Unable to unzip presentation", e);
                return false;
            }

            return true;
        }

    }
}
