// Stand-in for the maker's creator web service (ICreatorService), answering from the Store.
// Licence operations (ActivateProductKey, SignLicenseMessage) always refuse; licence queries grant nothing.
namespace ExperienceServices
{
    using System;
    using System.IO;
    using System.Linq;
    using CylaDor.ExperienceServices.CreatorServices;

    public class CreatorService
    {
        readonly Store store;
        readonly string baseUrl;

        public CreatorService(Store store, string baseUrl)
        {
            this.store = store;
            this.baseUrl = baseUrl;
        }

        public string FileUrl(string name)
        {
            return string.IsNullOrEmpty(name) ? null : baseUrl + "files/" + Uri.EscapeDataString(name);
        }

        public string ShareUrl(int contentID)
        {
            return baseUrl + "share/" + contentID;
        }

        static SoapFault UserFault(UserValidationExceptionEnum code)
        {
            return new SoapFault(code.ToString(), new UserValidationException { ErrorCode = code });
        }

        StoreUser CheckUser(string userEmail, string password)
        {
            StoreUser user = store.Users.FirstOrDefault(u => string.Equals(u.Email, userEmail, StringComparison.OrdinalIgnoreCase));
            if (user == null || user.Password != password)
                throw UserFault(UserValidationExceptionEnum.InvalidUserNamePassword);
            if (!user.Activated)
                throw UserFault(UserValidationExceptionEnum.UserNotActivated);
            return user;
        }

        UserData ToUserData(StoreUser user)
        {
            return new UserData
            {
                UserID = user.UserID,
                LoginEmail = user.Email,
                DefaultCreatorContent = GetUserContent(user.UserID, FileFormat.Unknown),
                LicenseInformation = new EonUserLicenseInfo
                {
                    LicenseName = user.LicenseName,
                    IsLicenseTrialMode = user.IsLicenseTrialMode,
                    LicenseExpiryDate = user.LicenseExpiryDate,
                    BribeNorLicenseExpiryDate = user.BribeNorLicenseExpiryDate,
                    PermittedDaysOfflineMode = user.PermittedDaysOfflineMode,
                    DaysBeforeWarning = user.DaysBeforeWarning,
                    LicenseFeatureBit = user.Features.Aggregate(0UL, (bits, f) => bits | (ulong)f)
                }
            };
        }

        EonCategoryCollection Categories(System.Collections.Generic.IEnumerable<int> ids)
        {
            EonCategoryCollection list = new EonCategoryCollection();
            list.AddRange(store.Categories.Where(c => ids.Contains(c.ID)));
            return list;
        }

        /// <summary>The entry in the given format; Unknown takes its first file. Null when it has none in that format.</summary>
        EonContent ToContent(StoreContent c, FileFormat fileType)
        {
            string file = fileType == FileFormat.Unknown ? c.Files.Values.FirstOrDefault()
                : c.Files.Where(f => string.Equals(f.Key, fileType.ToString(), StringComparison.OrdinalIgnoreCase)).Select(f => f.Value).FirstOrDefault();
            if (file == null) return null;
            string path = Path.Combine(store.FilesFolder, file);
            return new EonContent
            {
                ID = c.ID,
                Name = c.Name,
                Description = c.Description,
                Keyword = c.Keyword,
                LessonObjective = c.LessonObjective,
                LessonTarget = c.LessonTarget,
                ColiseumType = c.ColiseumType,
                Categories = Categories(c.Categories),
                ContentURL = FileUrl(file),
                ThumbnailURL = FileUrl(c.Thumbnail),
                FileSize = File.Exists(path) ? new FileInfo(path).Length : 0,
                UserName = store.Users.Where(u => u.UserID == c.UserID).Select(u => u.Name).FirstOrDefault()
            };
        }

        EonMediaCollection MediaList(Func<StoreMedia, bool> filter)
        {
            EonMediaCollection list = new EonMediaCollection();
            foreach (StoreMedia m in store.Media.Where(filter))
            {
                string path = Path.Combine(store.FilesFolder, m.File ?? "");
                list.Add(new EonMedia
                {
                    ID = m.ID,
                    UserID = m.UserID,
                    MediaName = m.MediaName,
                    Description = m.Description,
                    MediaFormat = m.MediaFormat,
                    Categories = Categories(m.Categories),
                    MediaURL = FileUrl(m.File),
                    ThumbnailURL = FileUrl(m.Thumbnail),
                    DateModified = m.DateModified,
                    FileSize = File.Exists(path) ? new FileInfo(path).Length : 0
                });
            }
            return list;
        }

        public UserData ValidateUser(string userEmail, string password, DravaLio userloginInfo)
        {
            return ToUserData(CheckUser(userEmail, password));
        }

        public bool ValidateCreatorUser(out bool isCreatorMemberExpired, out UserData userInfoData, string userEmail, string password)
        {
            isCreatorMemberExpired = false;
            userInfoData = null;
            StoreUser user = store.Users.FirstOrDefault(u => string.Equals(u.Email, userEmail, StringComparison.OrdinalIgnoreCase));
            if (user == null || user.Password != password || !user.Activated)
                return false;
            isCreatorMemberExpired = user.LicenseExpiryDate < DateTime.Now;
            userInfoData = ToUserData(user);
            return true;
        }

        public UserData ValidateUserSocialNetwork(string userID, DravaLio userloginInfo)
        {
            StoreUser user = store.Users.FirstOrDefault(u => u.SocialNetworkID != null && u.SocialNetworkID == userID);
            if (user == null)
                throw UserFault(UserValidationExceptionEnum.InvalidUserID);
            if (!user.Activated)
                throw UserFault(UserValidationExceptionEnum.UserNotActivated);
            return ToUserData(user);
        }

        public bool RetrieveUserProfile(out UserData userInfoData, string userEmail, string password)
        {
            userInfoData = ToUserData(CheckUser(userEmail, password));
            return true;
        }

        public bool HasColiseumStartMeetingLicense(int userID)
        {
            return false;
        }

        public void ActivateProductKey(string productKey, int userID)
        {
            throw new SoapFault("The product key is not valid.", new LicenseActivationException { ErrorCode = LicenseActivationErrorEnum.InvalidProductKey });
        }

        public bool CanLoadContent(int userID, string machineid, int contentID)
        {
            return false;
        }

        public bool IsContentOwner(int userID, int contentID)
        {
            return store.Content.Any(c => c.ID == contentID && c.UserID == userID);
        }

        public EonContentCollection GetMyEopContent(int userID)
        {
            return GetUserContent(userID, FileFormat.EOP);
        }

        public EonContent GetContent(int contentID, FileFormat fileType)
        {
            StoreContent c = store.Content.FirstOrDefault(x => x.ID == contentID);
            if (c == null) return null;
            // Known content without a file in that format answers an empty entry (ID 0).
            return ToContent(c, fileType) ?? new EonContent();
        }

        public EonCategoryCollection GetCategoryList()
        {
            EonCategoryCollection list = new EonCategoryCollection();
            list.AddRange(store.Categories);
            return list;
        }

        public EonMediaCollection GetMusicListByEON(int categoryID)
        {
            return MediaList(m => m.MediaFormat == EonMediaFormat.Song && (categoryID <= 0 || m.Categories.Contains(categoryID)));
        }

        public EonMediaCollection GetVideoListByUser(int userID)
        {
            return MediaList(m => m.MediaFormat == EonMediaFormat.Video && m.UserID == userID);
        }

        public EonMediaCollection GetPowerpointListByUser(int userID)
        {
            return MediaList(m => m.MediaFormat == EonMediaFormat.Powerpoint && m.UserID == userID);
        }

        public void IncreaseDownloadCount(int userID, int contentID)
        {
            StoreContent c = store.Content.FirstOrDefault(x => x.ID == contentID);
            if (c == null) return;
            lock (store) c.Downloads++;
            store.Save();
        }

        public EonContentCollection GetUserContent(int userID, FileFormat fileType)
        {
            EonContentCollection list = new EonContentCollection();
            list.AddRange(store.Content.Where(c => c.UserID == userID).Select(c => ToContent(c, fileType)).Where(c => c != null));
            return list;
        }

        public void UpdateContentVideoURL(int userID, int contentID, string VideoURL)
        {
            StoreContent c = store.Content.FirstOrDefault(x => x.ID == contentID && x.UserID == userID);
            if (c == null)
                throw new SoapFault("Not the owner of this content.", new ContentOwnershipException());
            c.VideoURL = VideoURL;
            store.Save();
        }

        public string RetrieveSceneShareURL(int userID, int contentID)
        {
            if (!store.Users.Any(u => u.UserID == userID))
                throw UserFault(UserValidationExceptionEnum.InvalidUserID);
            if (!store.Content.Any(c => c.ID == contentID))
                throw new SoapFault("Unknown content.", new ContentValidationException { ErrorCode = ContentValidationExceptionEnum.InvalidContentID });
            return ShareUrl(contentID);
        }

        public bool SendUserActivationEmail(string userEmail)
        {
            return store.Users.Any(u => string.Equals(u.Email, userEmail, StringComparison.OrdinalIgnoreCase));
        }

        public string SignLicenseMessage(string licensemessage)
        {
            throw new SoapFault("Licence messages are not signed by this server.");
        }
    }
}
