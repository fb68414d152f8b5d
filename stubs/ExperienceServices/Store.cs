// Stand-in for the maker's web services: the store behind them (users, categories, content,
// media, apps), loaded from store.json in its data folder and written back after each change.
namespace ExperienceServices
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using CylaDor.ExperienceServices.CreatorServices;

    public class StoreUser
    {
        public int UserID { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string SocialNetworkID { get; set; }
        public bool Activated { get; set; }
        public string LicenseName { get; set; }
        public bool IsLicenseTrialMode { get; set; }
        public DateTime LicenseExpiryDate { get; set; }
        public DateTime BribeNorLicenseExpiryDate { get; set; }
        public int PermittedDaysOfflineMode { get; set; }
        public int DaysBeforeWarning { get; set; }
        public List<CreatorFeature> Features { get; set; } = new List<CreatorFeature>();
    }

    public class StoreContent
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Keyword { get; set; }
        public string LessonObjective { get; set; }
        public string LessonTarget { get; set; }
        public ColiseumType ColiseumType { get; set; }
        public List<int> Categories { get; set; } = new List<int>();
        public string Privacy { get; set; }
        /// <summary>File name per format (FileFormat name).</summary>
        public Dictionary<string, string> Files { get; set; } = new Dictionary<string, string>();
        public string Thumbnail { get; set; }
        public string VideoURL { get; set; }
        public int Downloads { get; set; }
    }

    public class StoreMedia
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public string MediaName { get; set; }
        public string Description { get; set; }
        public EonMediaFormat MediaFormat { get; set; }
        public List<int> Categories { get; set; } = new List<int>();
        public string File { get; set; }
        public string Thumbnail { get; set; }
        public DateTime DateModified { get; set; }
    }

    public class StoreApp
    {
        public int ApplicationID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string DisplayText { get; set; }
        public string CompanyName { get; set; }
        public string ApplicationInfoURL { get; set; }
        public string File { get; set; }
        public string Thumbnail { get; set; }
        public DateTime ApplicationTimeStamp { get; set; }
    }

    public class Store
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            WriteIndented = true,
            Converters = { new JsonStringEnumConverter() }
        };

        public List<StoreUser> Users { get; set; } = new List<StoreUser>();
        public List<EonCategory> Categories { get; set; } = new List<EonCategory>();
        public List<StoreContent> Content { get; set; } = new List<StoreContent>();
        public List<StoreMedia> Media { get; set; } = new List<StoreMedia>();
        public List<StoreApp> Apps { get; set; } = new List<StoreApp>();
        public List<string> BugReports { get; set; } = new List<string>();
        public int NextID { get; set; } = 1000;

        [JsonIgnore]
        public string Folder { get; private set; }

        [JsonIgnore]
        public string FilesFolder { get { return Path.Combine(Folder, "files"); } }

        public static Store Load(string folder)
        {
            Store store = JsonSerializer.Deserialize<Store>(File.ReadAllText(Path.Combine(folder, "store.json")), options);
            store.Folder = folder;
            Directory.CreateDirectory(store.FilesFolder);
            return store;
        }

        public void Save()
        {
            lock (this)
            {
                File.WriteAllText(Path.Combine(Folder, "store.json"), JsonSerializer.Serialize(this, options));
            }
        }

        /// <summary>Writes an uploaded file into the files folder and returns its stored name.</summary>
        public string StoreFile(string prefix, int id, string name, Stream data)
        {
            string stored = prefix + id + "-" + Path.GetFileName(string.IsNullOrEmpty(name) ? "upload.bin" : name);
            using (FileStream fs = File.Create(Path.Combine(FilesFolder, stored)))
            {
                data.CopyTo(fs);
            }
            return stored;
        }
    }
}
