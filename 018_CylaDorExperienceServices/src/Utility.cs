/*
 * Helpers for building a support report: picking a folder's most recent files, zipping a list of
 * files into one archive, reading WMI classes into per-instance name and property maps, and
 * serializing those maps with a user's email and description to XML. GenerateBugInfoXmlFile calls
 * RetrieveMachineInfo once for each of five WMI classes. The full paths from ReturnRecentFiles fit
 * CreateZipFile's input. Both file-producing methods write to the temp folder under random names
 * and return the path, leaving deletion to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using System.Management;
using System.Xml;
using System.Runtime.Serialization;
using CylaDor.ExperienceServices.UploadService;
using CylaDor.ExperienceServices.SupportService;

namespace CylaDor.ExperienceServices
{
    class Utility
    {
        /// <summary>
        /// Returns up to `number` full paths, newest first by last write time, always leaving out
        /// the single newest file; an empty folder yields an empty list.
        /// </summary>
        public static List<String> ReturnRecentFiles(String foldername, int number)
        {
            DirectoryInfo dinfo = new DirectoryInfo(foldername);
            var files = dinfo.GetFiles().OrderByDescending(f => f.LastWriteTime);
            // The bump makes room for the skipped file in `count`: number 3 becomes 4, so the
            // files at positions 1, 2 and 3 are added and the loop stops when count reaches 4;
            // number 0 becomes 1 and returns nothing.
            number++;
            int count = 0;
            List<String> recentfiles = new List<string>();
            foreach (var file in files)
            {
                // The first file in the descending order, the newest, is skipped without being
                // added.
                if (count == 0)
                {
                    count++; continue;
                }
                if (count >= number)
                    break;
                recentfiles.Add(file.FullName);
                count++;
            }
            return recentfiles;
        }

        public static String CreateZipFile(List<String> filepathscollection)
        {
            // A random name in the temp folder keeps separate calls from writing the same archive.
            String zipfilepath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".zip");                 

            ICSharpCode.SharpZipLib.Zip.ZipFile zipfile = null;
            zipfile = ICSharpCode.SharpZipLib.Zip.ZipFile.Create(zipfilepath);
            // All adds are batched between BeginUpdate and CommitUpdate; each entry is named by
            // file name only, so folder structure is not kept inside the archive.
            zipfile.BeginUpdate();
            foreach (string file in filepathscollection) 
                zipfile.Add(file, Path.GetFileName(file));

            zipfile.CommitUpdate();
            // Closing releases the archive file before its path is handed back.
            zipfile.Close();
            return zipfilepath;
        }

        /// <summary>
        /// `key` is appended to a "select * from" WQL query, so it must be a WMI class name; one
        /// entry is produced per instance, and any exception returns the entries gathered so far.
        /// </summary>
        public static List<machineinfoobject> RetrieveMachineInfo(string key)
        {
            List<machineinfoobject> infoobjects = new List<machineinfoobject>();
            try
            {            
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from " + key);
                foreach (ManagementObject wmiObject in searcher.Get())
                {                   
                    machineinfoobject infoObject = new machineinfoobject();
                    // Instances without a usable Name value fall back to the object's own ToString
                    // text.
                    try
                    {
                        infoObject.Name = wmiObject["Name"].ToString();
                    }
                    catch
                    {
                        infoObject.Name = wmiObject.ToString();
                    }
                    infoObject.properties = new Dictionary<string, string>();
                    foreach (PropertyData PC in wmiObject.Properties)
                    {
                        // Null or empty values still get a key, holding placeholder text, so every
                        // property of the instance appears in the map.
                        if (PC.Value != null && PC.Value.ToString() != "")
                        {
                            switch (PC.Value.GetType().ToString())
                            {
                                // Array values are joined with a space after each item, e.g. {1,
                                // 2} becomes "1 2 "; array types other than these two reach the
                                // default case.
                                case "System.String[]":
                                    string[] sa = (string[])PC.Value;
                                    string str = "";
                 
                                    foreach (string s in sa)
                                    {
                                        str += s + " ";
                                    }
                                    infoObject.properties.Add(PC.Name, str);
                                    break;

                                case "System.UInt16[]":
                                    ushort[] shortData = (ushort[])PC.Value;
                                    string tstr = "";                                    
                                    foreach (ushort s in shortData)
                                    {
                                        tstr += s.ToString() + " ";
                                    }
                                    infoObject.properties.Add(PC.Name, tstr);
                                    break;

                                default:
                                    infoObject.properties.Add(PC.Name, PC.Value.ToString());
                                    break;
                            }
                        }
                        else
                        {
                            infoObject.properties.Add(PC.Name, "No information available");
                        }
                    }
                    infoobjects.Add(infoObject);
                }
                return infoobjects;
            }
            catch (Exception)
            { 
            }
            return infoobjects;
        }

        /// <summary>
        /// Gathers processor, operating system, memory, display and network adapter data; a class
        /// whose query fails contributes an empty array instead of aborting the report.
        /// </summary>
        public static string GenerateBugInfoXmlFile(string useremail, string problemdescription)
        {
            Issueinformation issueinfo = new Issueinformation();
            issueinfo.useremail = useremail;
            issueinfo.issuedescription = problemdescription;
            issueinfo.processorinfo = RetrieveMachineInfo("Win32_Processor").ToArray();
            issueinfo.operatingsysteminfo = RetrieveMachineInfo("Win32_OperatingSystem").ToArray();
            issueinfo.memoryinfo = RetrieveMachineInfo("Win32_PhysicalMemory").ToArray();
            issueinfo.displayconfiginfo = RetrieveMachineInfo("Win32_DisplayConfiguration").ToArray();
            issueinfo.networkconfiginfo = RetrieveMachineInfo("Win32_NetworkAdapter").ToArray();
            
            String filepath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            
            // The object is written as indented XML to a new temp file, whose path is returned.
            DataContractSerializer serializer = new DataContractSerializer(typeof(Issueinformation));
            using (StreamWriter writer = new StreamWriter(filepath))
            {
                using (XmlTextWriter xmlwriter = new XmlTextWriter(writer)) {
                    xmlwriter.Formatting = Formatting.Indented;
                    serializer.WriteObject(xmlwriter, issueinfo);
                    xmlwriter.Flush();                 
                }
            }
            return filepath;
        }
    }
}
