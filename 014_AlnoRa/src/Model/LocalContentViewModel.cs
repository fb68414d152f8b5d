/*
 * Wraps one EonLocalContent record as a bindable view model whose properties read and write the
 * record directly, so the record carries every edit made through the record-backed setters. File
 * paths are kept on the record as bare file names and rebuilt on read against folders from
 * Configurations. Category names are resolved against the lists on CreatorUserProfile.Instance.
 * The selection, newly-added and up-to-date flags live only on the view model, and
 * ToEonLocalContent hands back the same record.
 */
#region

using System.IO;
using System.Linq;
using AlnoRa.Controller;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using LorveVio.SharedComponent;
using LorveVio.SharedComponent.Model;

#endregion

namespace AlnoRa.Model
{
    public class LocalContentViewModel : EonContentViewModelBase
    {
        #region Fields

        /// <summary>
        /// The wrapped record. Every property except the selection, newly-added and up-to-date
        /// flags goes straight to it. It is protected so the presentation and video subclasses can
        /// build their own paths from its Filename.
        /// </summary>
        protected EonLocalContent _content;

        #endregion

        #region .ctor

        /// <summary>
        /// Set only by the two-argument constructor and exposed read-only through DefaultContent;
        /// the one-argument constructor leaves it false.
        /// </summary>
        private bool _isdefaultusercontent;
        private bool _IsNewlyAdded;

        /// <summary>
        /// Exposes the record's RemoteID, not a separate local identifier.
        /// </summary>
        public int ID
        {
            get { return _content.RemoteID; }
        }

        public LocalContentViewModel(EonLocalContent c)
        {
            _content = c;

        }
        public LocalContentViewModel(EonLocalContent c,bool defaultusercontenteep)
        {
            _content = c;
            _isdefaultusercontent = defaultusercontenteep;
          

        }

        #endregion

        #region Properties

        public string ContentURL
        {
            // Only the file name is kept on the record. For example, setting D:\models\chair.eon
            // stores chair.eon, and reading it back yields PrototypesPath combined with chair.eon.
            get { return Path.Combine(Configurations.PrototypesPath, _content.Filename); }
            set
            {
                _content.Filename = Path.GetFileName(value);
                OnPropertyChanged("ContentURL");
            }
        }


        public bool DefaultContent
        {
            get { return _isdefaultusercontent; }
        }

        public string MainCategory
        {
            // With no categories the getter falls back to "Miscellaneous", and the setter adds the
            // value as the first entry.
            get { return _content.Categories.Count > 0 ? _content.Categories[0] : "Miscellaneous"; }
            set
            {
                if (_content.Categories.Count > 0)
                    _content.Categories[0]=value;
                else
                    _content.Categories.Add(value);
                OnPropertyChanged("MainCategory");
            }
        }

        public int Version
        {
            get { return _content.Version; }
            // The record stores the version as a short, so the int is narrowed on write and only
            // values in -32768..32767 round-trip. This setter and the Author and Keywords setters
            // raise no change notification.
            set {_content.Version=(short) value; }
        }

        public string Author
        {
            get { return _content.Author; }
            set { _content.Author = value; }
        }

        public string Keywords
        {
            get { return _content.Keywords; }
            set { _content.Keywords = value; }
        }

        /// <summary>
        /// Resolves the top-level category by starting from the record's first category, or
        /// Miscellaneous when it has none, and climbing parent links in CategoryList.
        /// </summary>
        public string TopCategory
        {
            get
            {
                try
                {
                    
                    string subcatname = string.Empty;
                    if (_content.Categories.Count > 0)
                    {
                        subcatname = _content.Categories[0];
                    }
                    else
                    {
                        subcatname = "Miscellaneous";
                    }
                    // First throws when no category has that name; the catch below turns that into
                    // Miscellaneous.
                    var category =
                        CreatorUserProfile.Instance.CategoryList.Where(cat =>
                                                                       cat.Name == subcatname).
                            First();
                    // Climbs until a category with ParentID 0 is reached. Example: first category
                    // Chairs with ParentID 5, where ID 5 is Furniture with ParentID 0, returns
                    // Furniture.
                    while (category != null && category.ParentID != 0)
                    {
                        category =
                            CreatorUserProfile.Instance.CategoryList.Where(cat => cat.ID == category.ParentID).First();
                    }
                    if (category != null)
                        return category.Name;
                    return "Miscellaneous";
                }
                catch
                {
                    return "Miscellaneous";
                }
            }
        }

        /// <summary>
        /// Returns the first category only when SecondaryCategoryList holds a category of that
        /// name. Otherwise the result is empty, including when the record has no categories.
        /// </summary>
        public string SubCategory
        {
            get
            {
                string subcatname = string.Empty;
                if (_content.Categories.Count > 0)
                {
                    subcatname = _content.Categories[0];
                }
                else
                {
                    subcatname = string.Empty;
                }
                var category =
                    CreatorUserProfile.Instance.SecondaryCategoryList.Where(cat => cat.Name == subcatname).
                        ToList();
                return category.Count > 0 ? category.First().Name : string.Empty;
            }
        }

        public string ThumbnailSource
        {
            get { return _content.ThumbnailSource; }
        }

        public string ContentSource
        {
            get { return _content.Source; }
        }

        public ContentType Type
        {
            get { return _content.Type; }
            set
            {
                _content.Type = value;
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Name of the 3D model
        /// </summary>
        public string Name
        {
            get { return _content.Name; }
            set
            {
                _content.Name = value;
                OnPropertyChanged("Name");
            }
        }


        /// <summary>
        /// URL that points to the local thumbnail image
        /// </summary>
        public string ThumbnailURL
        {
            get
            {
                // Thumbnails that CheckArgument does not classify as local_file are stored and
                // returned unchanged. Local ones are kept as a bare file name and resolved under
                // ThumbnailsPath on each read.
                if (Globals.CheckArgument(_content.Thumbnail) !=
                    Globals.LoadProtocol.local_file)

                    return _content.Thumbnail;
                var filename = Path.GetFileName(_content.Thumbnail.ToString());
                return Path.Combine(Configurations.ThumbnailsPath, filename);
            }
            set
            {
                if (Globals.CheckArgument(value) !=
                    Globals.LoadProtocol.local_file)

                    _content.Thumbnail = value;
                else
                {
                    // Example: a local path ending in thumb.png is stored as thumb.png, so the
                    // getter later yields ThumbnailsPath combined with thumb.png.
                    _content.Thumbnail = Path.GetFileName(value);
                }
                OnPropertyChanged("ThumbnailURL");
            }
        }

        public long FileSize
        {
            get { return _content.Content_Length; }
            set
            {
                _content.Content_Length = value;
                OnPropertyChanged("FileSize");
            }
        }

        public string Description
        {
            get { return _content.Description; }
            set
            {
                _content.Description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// This flag and the two below are UI state held on the view model, not on the wrapped
        /// record.
        /// </summary>
        public bool IsNewlyAdded
        {
            get { return _IsNewlyAdded; }
            set
            {
                _IsNewlyAdded = value;
                OnPropertyChanged("IsNewlyAdded");
            }
        }

        private bool? _IsSelected = false;
        /// <summary>
        /// True false or null for three state checkboxes
        /// </summary>
        public bool? IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        private bool _IsUptodate = true;
        /// <summary>
        /// True if the model is uploaded at the remote server. 
        /// </summary>
        public bool IsUptodate
        {
            get { return _IsUptodate; }
            set
            {
                _IsUptodate = value;
                OnPropertyChanged("IsUptodate");
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Returns the wrapped record itself, held since construction and written by the
        /// record-backed setters above, rather than building a new one.
        /// </summary>
        public EonLocalContent ToEonLocalContent()
        {
            return _content;
        }
        #endregion
    }

}
