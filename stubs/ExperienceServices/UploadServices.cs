// Stand-in for the maker's file transfer (IFileTransferService), app store (IEONAppStoreService)
// and support (ISupportService) web services. The app store answers unpaid: every activation and
// licence request is refused.
namespace ExperienceServices
{
    using System;
    using System.IO;
    using System.Linq;
    using CylaDor.ExperienceServices.AppStoreService;
    using CylaDor.ExperienceServices.SupportService;
    using CylaDor.ExperienceServices.UploadService;

    public class FileTransferService
    {
        readonly Store store;
        readonly CreatorService creator;

        public FileTransferService(Store store, CreatorService creator)
        {
            this.store = store;
            this.creator = creator;
        }

        /// <summary>The format a file is kept under: its extension, matched against FileFormat.</summary>
        static string FormatOf(string fileName)
        {
            string ext = Path.GetExtension(fileName ?? "").TrimStart('.');
            return Enum.TryParse(ext, true, out CylaDor.ExperienceServices.CreatorServices.FileFormat format) && format != 0
                ? ext.ToUpperInvariant() : "Unknown";
        }

        void Describe(StoreContent c, AlnoRaContent m, string file)
        {
            c.Name = m.Name;
            c.Description = m.Description;
            c.Keyword = m.Keyword;
            c.LessonObjective = m.LessonObjective;
            c.LessonTarget = m.LessonTarget;
            // The two enums share Unknown, Space, Scene and Object by name and number; a component is an object.
            c.ColiseumType = m.ContentType == CylaDor.ExperienceServices.UploadService.ColiseumType.Prototype_Component ? CylaDor.ExperienceServices.CreatorServices.ColiseumType.Object
                : (CylaDor.ExperienceServices.CreatorServices.ColiseumType)(int)m.ContentType;
            c.Privacy = m.PrivacySetting.ToString();
            c.Categories = (m.Categories ?? new EonCategoryCollection()).Select(x => x.ID).ToList();
            c.Files[FormatOf(m.FileName)] = file;
            // The portal processes an uploaded .eop into its asset bundle; here the upload itself stands for it.
            if (FormatOf(m.FileName) == "EOP")
                c.Files["UnityAssetBundle"] = file;
        }

        public CreatorContentUploadReplyMessage UploadCreatorContent(CreatorContentUploadMessage request)
        {
            AlnoRaContent m = request.ContentMetadata;
            if (m == null || request.ContentFileStream == null || !store.Users.Any(u => u.UserID == m.UserID))
                return new CreatorContentUploadReplyMessage { IsSuccess = false };
            StoreContent c = new StoreContent { UserID = m.UserID };
            lock (store)
            {
                c.ID = store.NextID++;
                store.Content.Add(c);
            }
            Describe(c, m, store.StoreFile("content", c.ID, m.FileName, request.ContentFileStream));
            store.Save();
            return new CreatorContentUploadReplyMessage { IsSuccess = true, CreatorContentID = c.ID, PortalShareURL = creator.ShareUrl(c.ID) };
        }

        public CreatorContentOverwriteReplyMessage OverwriteCreatorContent(CreatorContentUploadMessage request)
        {
            AlnoRaContent m = request.ContentMetadata;
            StoreContent c = m == null ? null : store.Content.FirstOrDefault(x => x.ID == m.ID && x.UserID == m.UserID);
            if (c == null || request.ContentFileStream == null)
                return new CreatorContentOverwriteReplyMessage { IsSuccess = false };
            Describe(c, m, store.StoreFile("content", c.ID, m.FileName, request.ContentFileStream));
            store.Save();
            return new CreatorContentOverwriteReplyMessage { IsSuccess = true, PortalShareURL = creator.ShareUrl(c.ID) };
        }

        public MediaUploadReplyMessage UploadMedia(MediaUploadMessage request)
        {
            EonMedia m = request.MediaMetadata;
            if (m == null || request.MediaFileByteStream == null)
                return new MediaUploadReplyMessage(false, 0, null);
            StoreMedia media = new StoreMedia
            {
                UserID = m.UserID,
                MediaName = m.MediaName,
                Description = m.Description,
                MediaFormat = (CylaDor.ExperienceServices.CreatorServices.EonMediaFormat)(int)m.MediaFormat,
                Categories = (m.Categories ?? new EonCategoryCollection()).Select(x => x.ID).ToList(),
                DateModified = DateTime.Now
            };
            lock (store)
            {
                media.ID = store.NextID++;
                store.Media.Add(media);
            }
            media.File = store.StoreFile("media", media.ID, m.MediaName, request.MediaFileByteStream);
            store.Save();
            return new MediaUploadReplyMessage(true, media.ID, creator.FileUrl(media.File));
        }

        public AlvavelContentUploadReplyMessage UploadAlvavelContent(AlvavelContentUploadMessage request)
        {
            EonContent m = request.AlvavelContentMetadata;
            if (m == null || request.ContentFileStream == null)
                return new AlvavelContentUploadReplyMessage { IsSuccess = false };
            StoreContent c = new StoreContent { Name = m.Name, Description = m.Description, Keyword = m.Keyword };
            lock (store)
            {
                c.ID = store.NextID++;
                store.Content.Add(c);
            }
            c.Files["Unknown"] = store.StoreFile("content", c.ID, m.Name, request.ContentFileStream);
            store.Save();
            return new AlvavelContentUploadReplyMessage { IsSuccess = true, ContentID = c.ID, PortalShareURL = creator.ShareUrl(c.ID) };
        }
    }

    public class AppStoreService
    {
        readonly Store store;
        readonly CreatorService creator;

        public AppStoreService(Store store, CreatorService creator)
        {
            this.store = store;
            this.creator = creator;
        }

        MelroNoInfo ToInfo(StoreApp a)
        {
            return new MelroNoInfo
            {
                ApplicationID = a.ApplicationID,
                Name = a.Name,
                Description = a.Description,
                DisplayText = a.DisplayText,
                CompanyName = a.CompanyName,
                ApplicationInfoURL = a.ApplicationInfoURL,
                ApplicationURL = creator.FileUrl(a.File),
                ThumbnailURL = creator.FileUrl(a.Thumbnail),
                ApplicationTimeStamp = a.ApplicationTimeStamp
            };
        }

        static SoapFault StoreFault(MelroNoStoreErrorEnum code)
        {
            return new SoapFault(code.ToString(), new MelroNoStoreException { ErrorCode = code });
        }

        public bool Login(out CylaDor.ExperienceServices.AppStoreService.UserData userInfoData, string userName, string password)
        {
            StoreUser user = store.Users.FirstOrDefault(u => string.Equals(u.Email, userName, StringComparison.OrdinalIgnoreCase));
            userInfoData = new CylaDor.ExperienceServices.AppStoreService.UserData();
            return user != null && user.Password == password && user.Activated;
        }

        public MelroNoInfo GetMelroNoInformation(int ApplicationID)
        {
            StoreApp app = store.Apps.FirstOrDefault(a => a.ApplicationID == ApplicationID);
            if (app == null)
                throw StoreFault(MelroNoStoreErrorEnum.InvalidAlvavelApplicationID);
            return ToInfo(app);
        }

        public MelroNoInfoCollection GetAlvavelAppsInfo(int[] applicationIDlist)
        {
            MelroNoInfoCollection list = new MelroNoInfoCollection();
            list.AddRange(store.Apps.Where(a => applicationIDlist != null && applicationIDlist.Contains(a.ApplicationID)).Select(ToInfo));
            return list;
        }

        // Unpaid: no purchase is on record, so no key activates and no licence is issued.
        public MelroNoActivationInformation ManualActivateApp(string activationKey, int ApplicationID, string machineid, int userID)
        {
            throw StoreFault(MelroNoStoreErrorEnum.InvalidAlvavelActivationKey);
        }

        public MelroNoActivationInformation AutoActivateApp(int ApplicationID, string machineid, int userID)
        {
            throw StoreFault(MelroNoStoreErrorEnum.InvalidAlvavelActivationKey);
        }

        public MelroNoLicenseInformationCollection RetrieveApplicationLicense(EonInstalledAppsCollection installedapplications)
        {
            throw new SoapFault("No paid licence is on record.");
        }
    }

    public class SupportService
    {
        readonly Store store;

        public SupportService(Store store)
        {
            this.store = store;
        }

        public SupportUploadReplyMessage UploadBugReport(SupportUploadMessage request)
        {
            if (request.bugreportfile == null)
                return new SupportUploadReplyMessage(false);
            string file;
            lock (store) file = store.StoreFile("bugreport", store.NextID++, "report.zip", request.bugreportfile);
            store.BugReports.Add(file + " " + (request.issueinformation?.useremail ?? ""));
            store.Save();
            return new SupportUploadReplyMessage(true);
        }
    }
}
