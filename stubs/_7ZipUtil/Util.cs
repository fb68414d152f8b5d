// Stand-in for the _7ZipUtil zip library (class _7ZipUtil.Util): the members the scene files (016)
// and the creator (014) call, handing the zip work on to SharpZipLib. A .eos stores each file under
// its path relative to the folder the files share (a scene's Snapshot/ folder comes back); the
// flat zip stores each under its own name. A password, where given, encrypts the entries. Entries
// stored without a password are read whatever password is given, as a zip tool reads them.
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace _7ZipUtil
{
    public static class Util
    {
        /// <summary>
        /// Packs the files, each under its path relative to the folder they share, into the .eos
        /// archive at dest.
        /// </summary>
        public static void ZipEoSFile(string[] files, string dest, string password)
        {
            Zip(files, dest, password, SharedFolder(files));
        }

        /// <summary>
        /// Extracts the .eos archive into dir.
        /// </summary>
        public static void UnZipEoSFile(string archive, string dir, string password)
        {
            Unzip(archive, dir, password);
        }

        /// <summary>
        /// Extracts the archive into dir, keeping the entries' folders. The callers always pass
        /// false for the flag, so it changes nothing here.
        /// </summary>
        public static void UnzipFile(string archive, string dir, string password, bool flag)
        {
            Unzip(archive, dir, password);
        }

        /// <summary>
        /// Packs the files, each under its own file name, into the archive at output.
        /// </summary>
        public static void ZipFileWithFlatStructure(string[] files, string output)
        {
            Zip(files, output, null, null);
        }

        /// <summary>
        /// The deepest folder that holds all the files.
        /// </summary>
        private static string SharedFolder(string[] files)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(files[0]));
            while (Array.Exists(files, file => Path.GetRelativePath(folder, file).StartsWith("..")))
            {
                folder = Path.GetDirectoryName(folder);
            }
            return folder;
        }

        /// <summary>
        /// Each file goes under its path relative to root, or under its own name when root is null.
        /// </summary>
        private static void Zip(string[] files, string dest, string password, string root)
        {
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(dest)))
            {
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Password = password;
                }
                byte[] buffer = new byte[4096];
                foreach (string file in files)
                {
                    ZipEntry entry = new ZipEntry(root == null ? Path.GetFileName(file) : ZipEntry.CleanName(Path.GetRelativePath(root, file)));
                    entry.DateTime = File.GetLastWriteTime(file);
                    zip.PutNextEntry(entry);
                    using (FileStream input = File.OpenRead(file))
                    {
                        StreamUtils.Copy(input, zip, buffer);
                    }
                    zip.CloseEntry();
                }
            }
        }

        private static void Unzip(string archive, string dir, string password)
        {
            Directory.CreateDirectory(dir);
            string root = Path.GetFullPath(dir);
            using (ZipFile zip = new ZipFile(archive))
            {
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Password = password;
                }
                byte[] buffer = new byte[4096];
                foreach (ZipEntry entry in zip)
                {
                    string target = Path.GetFullPath(Path.Combine(root, entry.Name.Replace('\\', '/')));
                    if (!target.StartsWith(root, StringComparison.Ordinal))
                    {
                        throw new InvalidDataException("Zip entry outside the target folder: " + entry.Name);
                    }
                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (Stream input = zip.GetInputStream(entry))
                    using (FileStream output = File.Create(target))
                    {
                        StreamUtils.Copy(input, output, buffer);
                    }
                }
            }
        }
    }
}
