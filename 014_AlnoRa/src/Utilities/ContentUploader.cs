/*
 * Uploads a local editable content item to the portal. The content file and its thumbnail are
 * zipped into a temporary file, and the upload metadata is built from the local record, with
 * category names matched against the user's portal category lists and the content type mapped. The
 * item counts as uploaded only when the upload call succeeds and the portal can then return the
 * new item with a type other than None. In that case the remote ID and URLs are written back into
 * the caller's local record. The temporary zip is always closed and deleted.
 */
using System;
using LorveVio.Control.ContentRepository.Models;
using System.Diagnostics;
using CylaDor.ExperienceServices.CreatorServices;
using System.IO;
using CylaDor.ExperienceServices.UploadService;
using LorveVio.Control.ContentRepository;
using AlnoRa.Controller;
using CylaDor.ExperienceServices;
using LorveVio.SharedComponent;
using _7ZipUtil;
using System.Reflection;
using log4net;
using Configurations = LorveVio.Control.ContentRepository.Configurations;


namespace AlnoRa.Utilities
{
    public class ContentUploader
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// Packs a editable content with its thumbnail to a binary to send to the portal or download
        /// </summary>
        /// <param name="contentfilename">Filename with extension of the editable content</param>
        /// <param name="contentthumbnailname">Filename with extension of the thumbnail content</param>
        /// <returns>A full filename path to a tempfile of the packed content and its thumbnail in one file</returns>
        private string CreateContentFileUpload(string contentfilename, string contentthumbnailname)
        {

            // A random name in the temp directory, so concurrent uploads do not collide.
            string tempfilename = Path.Combine(Globals.GetTempDirectory(), Globals.GetRandomFileName("zip"));

            string pathtocontent = Path.Combine(Configurations.PrototypesPath, contentfilename);
            string pathtothumbnail = Path.Combine(Configurations.ThumbnailsPath, contentthumbnailname);

            Util.ZipEoSFile(new string[] { pathtocontent, pathtothumbnail }, tempfilename, string.Empty);

            return tempfilename;
        }

        /// <summary>
        /// Each local category name adds at most one portal category. Secondary categories are
        /// tried first, and main categories only when no secondary name matches exactly and
        /// case-sensitively. For a name present in both lists, the secondary entry is used; names
        /// found in neither are dropped.
        /// </summary>
        private void FillRemoteMetadataCategories(CylaDor.ExperienceServices.UploadService.AlnoRaContent metadata, EonLocalContent localmetadata)
        {
            CylaDor.ExperienceServices.CreatorServices.EonCategoryCollection _maincategories = CreatorUserProfile.Instance.TopCategoryList;
            CylaDor.ExperienceServices.CreatorServices.EonCategoryCollection _secondarycategories = CreatorUserProfile.Instance.SecondaryCategoryList;

            bool matchedSecondary = false;
            foreach (string categoryName in localmetadata.Categories)
            {
                matchedSecondary = false;
                foreach (CylaDor.ExperienceServices.CreatorServices.EonCategory _category in _secondarycategories)
                {
                    if (_category.Name.Equals(categoryName))
                    {
                        matchedSecondary = true;
                        CylaDor.ExperienceServices.UploadService.EonCategory _eoncategory = new CylaDor.ExperienceServices.UploadService.EonCategory();
                        _eoncategory.ID = _category.ID;
                        _eoncategory.Name = _category.Name;
                        _eoncategory.ParentID = _category.ParentID;
                        metadata.Categories.Add(_eoncategory);
                        break;
                    }
                }

                // The flag is needed because the break above leaves only the inner loop.
                if (matchedSecondary)
                    continue;

                foreach (CylaDor.ExperienceServices.CreatorServices.EonCategory _category in _maincategories)
                {
                    if (_category.Name.Equals(categoryName))
                    {
                        CylaDor.ExperienceServices.UploadService.EonCategory _eoncategory = new CylaDor.ExperienceServices.UploadService.EonCategory();
                        _eoncategory.ID = _category.ID;
                        _eoncategory.Name = _category.Name;
                        _eoncategory.ParentID = _category.ParentID;
                        metadata.Categories.Add(_eoncategory);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Fill up the needed information in an AlnoRaContent object required for uploading to the portal
        /// </summary>
        /// <param name="localmetadata">The local content to upload</param>
        /// <returns>The metadata to send along with the upload</returns>
        private CylaDor.ExperienceServices.UploadService.AlnoRaContent CreateRemoteContentMetadata(EonLocalContent localmetadata)
        {
            CylaDor.ExperienceServices.UploadService.AlnoRaContent metadata = new CylaDor.ExperienceServices.UploadService.AlnoRaContent();
            metadata.FileName = localmetadata.Filename;
            metadata.ThumbnailName = localmetadata.Thumbnail;
            metadata.Name = localmetadata.Name;
            metadata.Description = localmetadata.Description;
            metadata.Keyword = localmetadata.Keywords;
            // Must exist before FillRemoteMetadataCategories, which adds to this collection.
            metadata.Categories = new CylaDor.ExperienceServices.UploadService.EonCategoryCollection();

            FillRemoteMetadataCategories(metadata, localmetadata);

            // Only SmartObject maps to a prototype component; every other local type, Unknown
            // included, is uploaded as a Space.
            switch (localmetadata.Type)
            {
                case ContentType.SmartObject:
                    metadata.ContentType = CylaDor.ExperienceServices.UploadService.ColiseumType.Prototype_Component;
                    break;
                default:
                    metadata.ContentType = CylaDor.ExperienceServices.UploadService.ColiseumType.Space;
                    break;
            }


            return metadata;
        }

        public bool UploadEOP(EonLocalContent localmetadata, CylaDor.ExperienceServices.UploadService.PrivacySettingType privacysetting)
        {
            bool isSuccessful = false;
            FileStream _uploadfile = null;
            string _filename = null;

            try
            {
                _filename = CreateContentFileUpload(localmetadata.Filename, localmetadata.Thumbnail);
                _uploadfile = File.OpenRead(_filename);
                CylaDor.ExperienceServices.UploadService.AlnoRaContent metadata = CreateRemoteContentMetadata(localmetadata);
                // The size is that of the zip being sent, not of the original content, cast to
                // int.
                metadata.FileSize = (int)_uploadfile.Length;
                metadata.PrivacySetting = privacysetting;
                metadata.UserID = CreatorUserProfile.Instance.UserID;

                log.Debug("Started uploading local eop to portal " + metadata.Name);

                int remoteID;
                string remoteURI;
                isSuccessful = EEPortalUploadServices.UploadCreatorContent(metadata, _uploadfile, out remoteID, out remoteURI);

                //check if content is finished processing
                if (isSuccessful == true)
                {
                    // A non-null result whose type is not None confirms the portal has processed
                    // the upload; otherwise the method returns false even though the upload call
                    // succeeded.
                    CylaDor.ExperienceServices.CreatorServices.EonContent result = EEPortalServices.GetContent(remoteID, CylaDor.ExperienceServices.CreatorServices.FileFormat.UnityAssetBundle);
                    if (result != null && result.ColiseumType != CylaDor.ExperienceServices.CreatorServices.ColiseumType.None)
                    {
                        log.Debug("Finished uploading local eop to portal, conentID " + remoteID + " with name " + metadata.Name);

                        // The caller's record is changed only on confirmed success, so a failed
                        // upload leaves the local metadata untouched.
                        localmetadata.RemoteID = remoteID;
                        localmetadata.ThumbnailSource = result.ThumbnailURL;
                        localmetadata.Source = result.ContentURL;
                    }
                    else
                    {
                        log.Debug("EOP uploaded, but cannot be found in portal.");
                        isSuccessful = false;
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Exception when uploading to EEP", e);
                // Any failure in packing, uploading or checking is logged and returns false
                // instead of throwing.
                isSuccessful = false;
            }
            finally
            {
                // The stream is closed before the delete because the open file handle would
                // otherwise block File.Delete.
                if (_uploadfile != null)
                    _uploadfile.Close();

                if (_filename != null && File.Exists(_filename))
                    File.Delete(_filename);
            }

            return isSuccessful;
        }


    }
}
