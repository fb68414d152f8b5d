/*
 * Holds the editor-side state of one scene object and keeps it in step with the EON scene in both
 * directions. Changes reported from the scene go through Update or SetIsSelectedFromEON, which
 * store fields and raise PropertyChanged without calling the controller. UI edits go through the
 * property setters, many of which build a throwaway SceneObject holding just the frame name, ID
 * and the one changed field. They serialise it with SceneObjectHelper.SceneObjectToEonObjectString
 * and pass it to the controller's UpdateObject. Those setters need the controller given to the
 * full constructor.
 */
#region

using System;
using AlnoRa.Controller;
using LorveVio.Control.ContentRepository.Models;
using LorveVio.SharedComponent.Model;

#endregion

namespace AlnoRa.Model
{
    /// <summary>
    /// Clase representa un objeto de la escena
    /// lo utilizo para poblar la lista que muestro en la UI
    /// </summary>
    internal partial class SceneObject : ViewModelBase
    {
        public static int count;

        // The controller edits from the UI are sent through; null on partial-update copies.
        private CreatorEonController _controller;

        #region Constructors

        /// <summary>
        /// Constructor para usar 
        /// cuando un objeto es agregado por EON
        /// </summary>
        public SceneObject(string frameName, Guid? id = default(Guid?))
        {
            // Only the frame name and ID are set, and Type is forced to null. Every other field
            // keeps its initializer: OrderID, RemoteID and Version -1, IsSelected false, the rest
            // null or zero. The setters use this form and then fill in just the one field they
            // send.
            _FrameName = frameName;
            _ID = id;
            _Type = default(ContentType?);
        }

        /// <summary>
        /// Constructor con parametros para crear desde el UI
        /// </summary>
        public SceneObject(CreatorEonController controller, Guid? id, string displayname, string thumbnailURL, string thumbnailsource,
                           string prototypeURL, string prototypesource, Point3D position, Point3D orientation, Point3D scale,
                           bool? islocked, bool? isvisible, string frameName, ContentType? type, bool? issmartobject,
                           float[] bboxSize, float[] bboxCenter, string categories, int remoteid, long filesize, int version,
                           string description,
                           string keyword, string author, int oderid)
        {

            // Values are stored as given. The bounding-box arrays are kept by reference, not
            // copied, so later in-place copies made by Update also land in the caller's arrays.
            _controller = controller;
            _ID = id;
            _DisplayName = displayname;
            _ThumbnailURL = thumbnailURL;
            _ThumbnailSource = thumbnailsource;
            _PrototypeURL = prototypeURL;
            _PrototypeSource = prototypesource;
            _Position = position;
            _Orientation = orientation;
            _Scale = scale;
            _IsLocked = islocked;
            _IsVisible = isvisible;
            _FrameName = frameName;
            // A new object starts unselected whatever the scene reports. The field must hold a
            // value because the IsSelected setter reads its old state with .Value.
            _IsSelected = false;
            _Type = type;
            _IsSmartObject = issmartobject;
            _BBoxSize = bboxSize;
            _BBoxCenter = bboxCenter;
            _Categories = categories;
            _RemoteID = remoteid;
            _FileSize = filesize;
            _Version = version;
            _Description = description;
            _Keywords = keyword;
            _Author = author;
            _OrderID = oderid;

        }

        /// <summary>
        /// Applies a state report from the scene. An argument means "no change" when it is null,
        /// blank, -1 (remoteid, version), not positive (filesize), negative (orderid) or
        /// ContentType.Unknown. Fields are overwritten and notified only when the new value
        /// differs, except categories, bounding boxes and orderid, which are applied whenever
        /// present. The controller is never called here, so nothing is sent back to the scene.
        /// </summary>
        public void Update(Guid? id, string displayname, string thumbnailURL,
                           string prototypeURL, Point3D position, Point3D orientation, Point3D scale,
                           bool? islocked, bool? isvisible, string frameName, ContentType? type, float[] bboxSize,
                           float[] bboxCenter, string categories, int remoteid, long filesize, int version,
                           string description, string keyword, string author, int orderid)
        {
            // Changes when the stored ID is null or holds a different Guid; a null argument never
            // clears it.
            if (id != null && (_ID == null || _ID.Value != id.Value))
            {
                _ID = id;
                OnPropertyChanged("ID");
            }

            // Blank or whitespace-only names leave the current name in place, as do the URL and
            // frame-name checks below.
            if (displayname != null && !string.IsNullOrWhiteSpace(displayname) && _DisplayName != displayname)
            {
                _DisplayName = displayname;
                OnPropertyChanged("DisplayName");
            }

            if (thumbnailURL != null && !string.IsNullOrWhiteSpace(thumbnailURL) && _ThumbnailURL != thumbnailURL)
            {
                _ThumbnailURL = thumbnailURL;
                OnPropertyChanged("ThumbnailURL");
            }

            if (prototypeURL != null && !string.IsNullOrWhiteSpace(prototypeURL) &&
                _PrototypeURL != prototypeURL)
            {
                _PrototypeURL = prototypeURL;
                OnPropertyChanged("PrototypeURL");
            }

            // Axes are copied one by one into the existing vector so each changed axis raises its
            // own notification, then Position is raised once. Example: stored (1,5,3) and incoming
            // (1,2,3) update only Y, raising PositionY and Position. The stored vector must be
            // non-null, since its axes are read directly.
            if (position != null && _Position != position)
            {
                if (_Position.X != position.X)
                {
                    _Position.X = position.X;
                    OnPropertyChanged("PositionX");
                }
                if (_Position.Y != position.Y)
                {
                    _Position.Y = position.Y;
                    OnPropertyChanged("PositionY");
                }
                if (_Position.Z != position.Z)
                {
                    _Position.Z = position.Z;
                    OnPropertyChanged("PositionZ");
                }
                OnPropertyChanged("Position");
            }

            if (orientation != null && _Orientation != orientation)
            {
                if (_Orientation.X != orientation.X)
                {
                    _Orientation.X = orientation.X;
                    OnPropertyChanged("OrientationX");
                }
                if (_Orientation.Y != orientation.Y)
                {
                    _Orientation.Y = orientation.Y;
                    OnPropertyChanged("OrientationY");
                }
                if (_Orientation.Z != orientation.Z)
                {
                    _Orientation.Z = orientation.Z;
                    OnPropertyChanged("OrientationZ");
                }
                OnPropertyChanged("Orientation");
            }

            if (scale != null && _Scale != scale)
            {
                if (_Scale.X != scale.X)
                {
                    _Scale.X = scale.X;
                    OnPropertyChanged("ScaleX");
                }
                if (_Scale.Y != scale.Y)
                {
                    _Scale.Y = scale.Y;
                    OnPropertyChanged("ScaleY");
                }
                if (_Scale.Z != scale.Z)
                {
                    _Scale.Z = scale.Z;
                    OnPropertyChanged("ScaleZ");
                }
                // ScaleFactor is raised too because its getter reads the X axis.
                OnPropertyChanged("Scale");
                OnPropertyChanged("ScaleFactor");
            }

            // For these nullable flags, null means no report, so Update can set them but never
            // clear them back to null.
            if (islocked != null && (_IsLocked != islocked))
            {
                _IsLocked = islocked;
                OnPropertyChanged("IsLocked");
            }

            if (isvisible != null && (_IsVisible != isvisible))
            {
                _IsVisible = isvisible;
                OnPropertyChanged("IsVisible");
            }


            if (frameName != null && !string.IsNullOrWhiteSpace(frameName) && _FrameName != frameName)
            {
                _FrameName = frameName;
                OnPropertyChanged("FrameName");
            }

            // Unknown is treated like null, so a report of unknown type never overwrites a known
            // one.
            if (type != null && (_Type != type && type != ContentType.Unknown))
            {
                _Type = type;
                OnPropertyChanged("Type");
            }


            // Copies the first three values into the existing arrays instead of taking the
            // caller's array. _BBoxSize and _BBoxCenter must therefore already be allocated with
            // room for three, and any extra incoming values are ignored.
            if (bboxSize != null && bboxSize.Length >= 3)
            {
                Array.Copy(bboxSize, _BBoxSize, 3);
                OnPropertyChanged("BBoxSize");
            }
            if (bboxCenter != null && bboxCenter.Length >= 3)
            {
                Array.Copy(bboxCenter, _BBoxCenter, 3);
                OnPropertyChanged("BBoxCenter");
            }

            // Categories replace the stored string on every non-blank value and are notified even
            // when unchanged.
            if (!string.IsNullOrEmpty(categories) && !string.IsNullOrWhiteSpace(categories))
            {
                _Categories = categories;
                OnPropertyChanged("Categories");
            }
            // -1 is the not-supplied marker, matching the initializers of _RemoteID and _Version.
            if (remoteid != (-1) && _RemoteID != remoteid)
            {
                _RemoteID = remoteid;
                OnPropertyChanged("RemoteID");
            }
            // Zero or negative sizes are ignored, so the file size cannot be reset to 0 through
            // Update.
            if (filesize > 0 && _FileSize != filesize)
            {
                _FileSize = filesize;
                OnPropertyChanged("FileSize");
            }
            if (version != -1 && _Version != version)
            {
                _Version = version;
                OnPropertyChanged("Version");
            }

            if (!string.IsNullOrEmpty(description) && !string.IsNullOrWhiteSpace(description) &&
                _Description != description)
            {
                _Description = description;
                OnPropertyChanged("Description");
            }
            if (!string.IsNullOrEmpty(keyword) && !string.IsNullOrWhiteSpace(keyword) &&
                _Keywords != keyword)
            {
                _Keywords = keyword;
                OnPropertyChanged("Keywords");
            }

            if (!string.IsNullOrEmpty(author) && !string.IsNullOrWhiteSpace(author) &&
                _Author != author)
            {
                _Author = author;
                OnPropertyChanged("Author");
            }
            // Any non-negative order is stored and notified, even when it equals the current one;
            // a negative argument leaves it alone.
            if (orderid >= 0)
            {
                _OrderID = orderid;
                OnPropertyChanged("OrderID");
            }
        }
        #endregion

        #region Fields

        private Guid? _ID;
        /// <summary>
        /// The -1 defaults here and on _RemoteID and _Version mark a value not yet supplied, the
        /// same markers Update skips.
        /// </summary>
        private int _OrderID = -1;

        private ContentType? _Type;
        private string _DisplayName;
        private string _ThumbnailURL;
        private string _PrototypeURL;

        private string _ThumbnailSource;
        private string _PrototypeSource;

        private Point3D _Position;
        private Point3D _Orientation;
        private Point3D _Scale;
        private bool? _IsLocked;
        private bool? _IsVisible;

        private string _FrameName;
        private bool? _IsSelected = false;

        private float[] _BBoxSize;
        private float[] _BBoxCenter;

        private string _Categories;
        private int _RemoteID = -1;
        private long _FileSize;
        private int _Version = -1;
        private string _Description;
        private string _Keywords;
        private string _Author;
        private bool? _IsSmartObject;

        #endregion

        #region Properties

        public Guid? ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public int OrderID
        {
            get { return _OrderID; }
            set { _OrderID = value; }
        }

        public ContentType? Type
        {
            get { return _Type; }
            // Sets, notifies and pushes the type to the scene on every assignment, with no
            // equality check, unlike the other pushing setters.
            set
            {
                _Type = value;
                OnPropertyChanged("Type");
                // The copy's _Type is set through the initializer because the two-argument
                // constructor nulls it.
                var sceneobject = new SceneObject(_FrameName, _ID) {_Type = _Type};
                var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                _controller.UpdateObject(updateobjectstring);

            }
        }

        public string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                // Pushes the new name to the scene but raises no PropertyChanged here; the
                // DisplayName notification comes from Update.
                if (_DisplayName != value)
                {
                    _DisplayName = value;
                    var sceneobject = new SceneObject(_FrameName, _ID) {_DisplayName = _DisplayName};
                    var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                    _controller.UpdateObject(updateobjectstring);
                }
            }
        }

        public string LogicalGroup
        {
            get
            {
                // The four presentation-screen frames share one fixed group label, and every other
                // object is grouped by name and type. Example: DisplayName Chair with Type Space
                // gives Chair (Environment). A null type prints as empty parentheses, giving Chair
                // ().
                if (FrameName == "ApplicationScreen" || FrameName == "VideoScreen" || FrameName == "SlidesScreen" ||
                    FrameName == "Volume")
                    return "Coliseum Presentation Screens";
                else
                {
                    string typeName = _Type.ToString();
                    if (typeName == "Space")
                        typeName = "Environment";
                    return _DisplayName + " (" + typeName + ")";
                }
            }
        }


        public string ThumbnailURL
        {
            get { return _ThumbnailURL; }
            // This setter and the PrototypeURL setter only change the local copy: nothing is
            // pushed to the scene and no notification is raised.
            set
            {
                if (_ThumbnailURL != value)
                {
                    _ThumbnailURL = value;
                }
            }
        }

        public string PrototypeURL
        {
            get { return _PrototypeURL; }
            set
            {
                if (_PrototypeURL != value)
                {
                    _PrototypeURL = value;
                }
            }
        }

        public string ThumbnailSource
        {
            get { return _ThumbnailSource; }
            set
            {
                // Only a real change is pushed to the scene.
                if (_ThumbnailSource != value)
                {
                    _ThumbnailSource = value;
                    var sceneobject = new SceneObject(_FrameName, _ID) { _ThumbnailSource = _ThumbnailSource };
                    var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                    _controller.UpdateObject(updateobjectstring);
                }
            }
        }

        public string PrototypeSource
        {
            get { return _PrototypeSource; }
            set
            {
                if (_PrototypeSource != value)
                {
                    _PrototypeSource = value;
                    var sceneobject = new SceneObject(_FrameName, _ID) { _PrototypeSource = _PrototypeSource };
                    var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                    _controller.UpdateObject(updateobjectstring);
                }
            }
        }

        public Point3D Position
        {
            get { return _Position; }
            set
            {
                // The whole vector is sent as one update, and no PropertyChanged is raised here.
                if (_Position != value)
                {
                    _Position = value;
                    var sceneobject = new SceneObject(_FrameName, _ID) {_Position = _Position};
                    var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                    _controller.UpdateObject(updateobjectstring);
                }
            }
        }

        public double PositionX
        {
            get { return _Position != null ? _Position.X : 0; }
            // The getter shows 0 when no position exists yet. The setter creates one at the origin
            // before writing its axis, and returns early without sending when the value is
            // unchanged.
            set
            {
                if (_Position == null)
                {
                    _Position = new Point3D(0, 0, 0);
                    _Position.X = value;
                }
                else if (_Position.X != value)
                {
                    _Position.X = value;
                }
                else
                    return;


                // The copy carries the whole _Position, so all three axes are sent, not just X.
                var sceneobject = new SceneObject(_FrameName, _ID) { _Position = _Position };
                var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                _controller.UpdateObject(updateobjectstring);


            }
        }

        public double PositionY
        {
            get { return _Position != null ? _Position.Y : 0; }
            set
            {
                if (_Position == null)
                {
                    _Position = new Point3D(0, 0, 0);
                    _Position.Y = value;
                }

                else if (_Position.Y != value)
                {
                    _Position.Y = value;
                }
                else
                    return;
                // Same pattern as PositionX: Y is written and the full position is sent.
                var sceneobject = new SceneObject(_FrameName, _ID) { _Position = _Position };
                var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                _controller.UpdateObject(updateobjectstring);

            }
        }

        public double PositionZ
        {
            get { return _Position != null ? _Position.Z : 0; }
            set
            {
                if (_Position == null)
                {
                    _Position = new Point3D(0, 0, 0);
                    _Position.Z = value;
                }

                else if (_Position.Z != value)
                {
                    _Position.Z = value;
                }
                else
                    return;
                // Same pattern again for Z, with the full position sent.
                var sceneobject = new SceneObject(_FrameName, _ID) { _Position = _Position };
                var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                _controller.UpdateObject(updateobjectstring);

            }
        }

        public Point3D Orientation
        {
            get { return _Orientation; }
            set
            {
                if (_Orientation != value)
                {
                    _Orientation = value;
                    var sceneobject = new SceneObject(_FrameName, _ID) {_Orientation = _Orientation};
                    var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                    _controller.UpdateObject(updateobjectstring);
                }
            }
        }

        public double OrientationX
        {
            get { return _Orientation != null ? _Orientation.X : 0; }
            // Orientation axes follow the position pattern: 0 when absent, creation at the origin,
            // early return when unchanged, and the full vector sent.
            set
            {
                if (_Orientation == null)
                {
                    _Orientation = new Point3D(0, 0, 0);
                    _Orientation.X = value;
                }

                else if (_Orientation.X != value)
                {
                    _Orientation.X = value;
                }
                else
                    return;
                var sceneobject = new SceneObject(_FrameName, _ID) { _Orientation = _Orientation };
                var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                _controller.UpdateObject(updateobjectstring);

            }
        }

        public double OrientationY
        {
            get { return _Orientation != null ? _Orientation.Y : 0; }
            set
            {
                if (_Orientation == null)
                {
                    _Orientation = new Point3D(0, 0, 0);
                    _Orientation.Y = value;
                }

                else if (_Orientation.Y != value)
                {
                    _Orientation.Y = value;
                }
                else
                    return;
                var sceneobject = new SceneObject(_FrameName, _ID) { _Orientation = _Orientation };
                var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                _controller.UpdateObject(updateobjectstring);

            }
        }

        public double OrientationZ
        {
            get { return _Orientation != null ? _Orientation.Z : 0; }
            set
            {
                if (_Orientation == null)
                {
                    _Orientation = new Point3D(0, 0, 0);
                    _Orientation.Z = value;
                }

                else if (_Orientation.Z != value)
                {
                    _Orientation.Z = value;
                }
                else
                    return;
                var sceneobject = new SceneObject(_FrameName, _ID) { _Orientation = _Orientation };
                var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                _controller.UpdateObject(updateobjectstring);

            }
        }

        public Point3D Scale
        {
            get { return _Scale; }
            set
            {
                // The scale getters below default to 1 when no vector exists, not 0.
                if (_Scale != value)
                {
                    _Scale = value;
                    var sceneobject = new SceneObject(_FrameName, _ID) {_Scale = _Scale};
                    var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                    _controller.UpdateObject(updateobjectstring);
                }
            }
        }

        public double ScaleFactor
        {
            // Uniform scale reads X as the representative value and writes the same value to all
            // three axes. Example: from (2,3,4), setting 5 gives (5,5,5). Setting 2 returns early
            // because only X is compared, leaving (2,3,4).
            get { return _Scale != null ? _Scale.X : 1; }
            set
            {
                if (_Scale == null)
                {
                    _Scale = new Point3D(value, value, value);
                }

                else if (_Scale.X != value)
                {
                    _Scale.X = _Scale.Y = _Scale.Z = value;
                }
                else
                    return;

                var sceneobject = new SceneObject(_FrameName, _ID) { _Scale = _Scale };
                var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                _controller.UpdateObject(updateobjectstring);

            }
        }

        public double ScaleX
        {
            get { return _Scale != null ? _Scale.X : 1; }
            set
            {
                // Only X is written here. A missing vector is created as (0,0,0), so Y and Z then
                // hold 0.
                if (_Scale == null)
                {
                    _Scale = new Point3D(0, 0, 0);
                    _Scale.X = value;
                }

                else if (_Scale.X != value)
                {
                    _Scale.X = value;
                }
                else
                    return;
                var sceneobject = new SceneObject(_FrameName, _ID) { _Scale = _Scale };
                var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                _controller.UpdateObject(updateobjectstring);

            }
        }

        public double ScaleY
        {
            get { return _Scale != null ? _Scale.Y : 1; }
            set
            {
                if (_Scale == null)
                {
                    _Scale = new Point3D(0, 0, 0);
                    _Scale.Y = value;
                }

                else if (_Scale.Y != value)
                {
                    _Scale.Y = value;
                }
                else
                    return;
                var sceneobject = new SceneObject(_FrameName, _ID) { _Scale = _Scale };
                var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                _controller.UpdateObject(updateobjectstring);

            }
        }

        public double ScaleZ
        {
            get { return _Scale != null ? _Scale.Z : 1; }
            set
            {
                if (_Scale == null)
                {
                    _Scale = new Point3D(0, 0, 0);
                    _Scale.Z = value;
                }
                else if (_Scale.Z != value)
                {
                    _Scale.Z = value;
                }
                else
                    return;
                var sceneobject = new SceneObject(_FrameName, _ID) { _Scale = _Scale };
                var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                _controller.UpdateObject(updateobjectstring);
            }
        }

        public bool? IsLocked
        {
            get { return _IsLocked; }
            // The lock is sent as an event string rather than through UpdateObject; for example,
            // setting true sends LockSelectedObject=True. IsNotLocked is notified as well because
            // it is derived from this value.
            set
            {
                // An assignment over a null state always goes through and is sent, whatever the
                // new value.
                if (_IsLocked == null)
                {
                    _IsLocked = value;
                }
                else if (IsLocked != value)
                {
                    _IsLocked = value;
                }
                else
                    return;

                var sceneobject = new SceneObject(_FrameName, _ID) { _IsLocked = _IsLocked };
                _controller.SendEventToEon(string.Concat("LockSelectedObject=",value.ToString()));
                OnPropertyChanged("IsNotLocked");
                OnPropertyChanged("IsLocked");
            }
        }

        public bool? IsNotLocked
        {
            // Negation of IsLocked; stays null while the lock state is unknown.
            get
            {
                if (IsLocked != null)
                    return !((bool) IsLocked);
                else return null;
            }
        }

        public bool? IsVisible
        {
            get { return _IsVisible; }
            set
            {
                // Same first-assignment rule as IsLocked, but the change goes through
                // UpdateObject.
                if (_IsVisible == null)
                {
                    _IsVisible = value;
                }
                else if (_IsVisible.Value != value)
                {
                    _IsVisible = value;
                }
                else
                    return;

                var sceneobject = new SceneObject(_FrameName, _ID) { _IsVisible = _IsVisible };
                var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                _controller.UpdateObject(updateobjectstring);
            }
        }

        public string FrameName
        {
            // Not pushed to the scene, but every partial copy built by the setters carries this
            // frame name, so changing it affects all later updates sent from here.
            get { return _FrameName; }
            set { _FrameName = value; }
        }

        public bool? IsSelected
        {
            // A null selection reads as false.
            get { return _IsSelected.HasValue ? (bool) _IsSelected : false; }
            set
            {
                // Reading .Value requires the field to hold a value. It starts as false, and
                // SetIsSelectedFromEON stores only true or false.
                var oldvalue = _IsSelected.Value;
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
                // Only a false-to-true change asks the controller to select the object by its ID;
                // deselecting is not sent.
                if (!oldvalue && _IsSelected == true)
                {
                    _controller.SelectObject(ID.ToString());
                }
            }
        }

        public void SetIsSelectedFromEON(bool isselected)
        {
            // Mirrors a selection made in the scene: it updates and notifies without calling
            // SelectObject, so the scene is not asked to select again.
            _IsSelected = isselected;
            OnPropertyChanged("IsSelected");
        }

        public float[] BBoxSize
        {
            get { return _BBoxSize; }
            set
            {
                // Replaces the array reference, whereas Update copies into the existing array;
                // after this, Update writes into the array passed here.
                _BBoxSize = value;
                OnPropertyChanged("BBoxSize");
            }
        }

        public float[] BBoxCenter
        {
            get { return _BBoxCenter; }
            set
            {
                _BBoxCenter = value;
                OnPropertyChanged("BBoxCenter");
            }
        }

        public string Categories
        {
            get { return _Categories; }
            set
            {
                _Categories = value;
                OnPropertyChanged("Categories");
            }
        }

        public int RemoteID
        {
            get { return _RemoteID; }
            set
            {
                // Pushed to the scene only when the ID differs.
                if (_RemoteID != value)
                {
                    _RemoteID = value;
                    var sceneobject = new SceneObject(_FrameName, _ID) {_RemoteID = _RemoteID};
                    var updateobjectstring = SceneObjectHelper.SceneObjectToEonObjectString(sceneobject);
                    _controller.UpdateObject(updateobjectstring);
                }
            }
        }

        public string Description
        {
            get { return _Description; }
            // This and the following metadata setters only store the value, with no notification
            // and nothing sent to the scene; Update is where they are notified.
            set { _Description = value; }
        }

        public string Keywords
        {
            get { return _Keywords; }
            set { _Keywords = value; }
        }

        public string Author
        {
            get { return _Author; }
            set { _Author = value; }
        }

        public long FileSize
        {
            get { return _FileSize; }
            set { _FileSize = value; }
        }

        public int Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        public bool? IsSmartObject
        {
            // Reads null as false. It is changed only here or by the full constructor, since
            // Update takes no smart-object argument, and it is never sent to the scene.
            get { return _IsSmartObject.HasValue ? _IsSmartObject.Value : false; }
            set
            {
                if (value != _IsSmartObject)
                {
                    _IsSmartObject = value;
                    OnPropertyChanged("IsSmartObject");
                }
            }

        }

        #endregion
    }
}
