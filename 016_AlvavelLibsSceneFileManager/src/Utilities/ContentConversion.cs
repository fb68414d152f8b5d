/*
 * Turns a remote catalog entry into a local repository record and compares remote type and
 * category values with local ones. The conversion builds local file names prefixed with "EEP." and
 * the remote ID, keeps the remote URLs as download sources, and maps the remote type to a local
 * content type. CompareType and CompareCategory are separate checks and share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CylaDor.ExperienceServices.CreatorServices;
using LorveVio.Control.ContentRepository.Models;
using LorveVio.Control.ContentRepository;
using System.IO;
using CylaDor.ExperienceServices;
namespace Alvavel.Libs.SceneFileManager.Utilities
{
    public class ContentConversion
    {
        public static EonLocalContent ConvertFromAlvavelContent(EonContent _content)
        {
            // For example, ID 42 and ContentURL ".../files/room.zip" give "EEP.42.room.zip", so
            // equal file names from different entries stay apart.
            var _source = string.Format("EEP.{0}.{1}", _content.ID, Path.GetFileName(_content.ContentURL));
            var _thumb = string.Format("EEP.{0}.{1}", _content.ID, Path.GetFileName(_content.ThumbnailURL));

            EonLocalContent _contentToInsert = new EonLocalContent
            {
                RemoteID = _content.ID,
                Name = _content.Name,
                Description = _content.Description,
            };
            // Only the first category is copied; an empty collection leaves Categories empty.
            if (_content.Categories.Count > 0)
                _contentToInsert.Categories.Add(_content.Categories[0].Name);
            _contentToInsert.Keywords = _content.Keyword;
            _contentToInsert.Source = _content.ContentURL;
            _contentToInsert.Filename = _source;
            _contentToInsert.ThumbnailSource = _content.ThumbnailURL;
            _contentToInsert.Thumbnail = _thumb;
            _contentToInsert.Author = _content.UserName;
            _contentToInsert.Content_Length = Convert.ToInt64(_content.FileSize);
            _contentToInsert.Version = 1;

            // Room becomes LorveVioProject; SpecialSourceData and every other type become
            // Component.
            switch (_content.ColiseumType)
            {
                case ColiseumType.Room:
                    _contentToInsert.Type = ContentType.LorveVioProject;
                    break;
                case ColiseumType.SpecialSourceData:
                    _contentToInsert.Type = ContentType.Component;
                    break;
                default:
                    _contentToInsert.Type = ContentType.Component;
                    break;
            }
            // Last_Modified is set only when a timestamp is found; otherwise it keeps its default.
            if (LorveVio.Control.ContentRepository.Utility.GetLastModifiedTimestamp(_content.ContentURL) != null)
                _contentToInsert.Last_Modified = LorveVio.Control.ContentRepository.Utility.GetLastModifiedTimestamp(_content.ContentURL).Value;

            return _contentToInsert;
        }

        public static bool CompareType(ColiseumType coliseumType, ContentType contentType)
        {
            // SpecialSourceData matches LandScapeMesh or Component, Room and SceneFile match Scene
            // or LorveVioProject, Boutique matches Fools, and any other type matches nothing.
            switch (coliseumType)
            {
                case ColiseumType.SpecialSourceData:
                    if (contentType == ContentType.LandScapeMesh || contentType == ContentType.Component)
                        return true;
                    return false;
                case ColiseumType.Room:
                case ColiseumType.SceneFile:
                    if (contentType == ContentType.Scene || contentType == ContentType.LorveVioProject)
                        return true;
                    return false;
                case ColiseumType.Boutique:
                    if (contentType == ContentType.Fools)
                        return true;
                    return false;
                default: return false;
            }
        }

        public static bool CompareCategory(EonCategoryCollection col, List<string> CategoryStrs)
        {
            // Equal counts plus containment only; duplicates can pass, e.g. remote {A, A} against
            // local {A, B} returns true.
            if (col.Count != CategoryStrs.Count)
                return false;

            foreach (var col_cat in col)
            {
                if (!CategoryStrs.Contains(col_cat.Name))
                    return false;
            }

            return true;
        }
    }
}
