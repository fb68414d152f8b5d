/*
 * Holds the command name constants, the delegate types, the fields and the constructor of
 * CreatorEonController. The command texts are fixed names, and the delegates give the shapes of
 * the controller's events. The constructor builds the scene object collection on top of the base
 * controller, which is set up from the control passed in.
 */
using System.Collections.Generic;
using AlnoRa.Model;
using Alvavel.Libs.SceneFileManager;
using LorveVio.SharedComponent.Model.Media;

namespace AlnoRa.Controller
{
    public partial class CreatorEonController
    {
        #region Constant commands
        /// <summary>
        /// A trailing '=' keeps a name apart from a longer name that shares its start: a text
        /// beginning with UpdateObjectCollection= does not begin with UpdateObject=, because the
        /// sign breaks the match.
        /// </summary>
        private const string LoadObjectPrefix = "LoadObject=";
        private const string NewPlanPrefix = "NewPlan";
        private const string SaveAsPrefix = "SaveAs=";
        private const string CopySelectedObjectPrefix = "CopySelectedObject";
        private const string DeleteSelectedObjectPrefix = "DeleteSelectedObject";
        private const string LockSelectedObjectPrefix = "LockSelectedObject=";
        private const string LockAllObjectsPrefix = "LockAllObjects";
        private const string UnlockAllObjectsPrefix = "UnlockAllObjects";
        private const string ScaleSelectedObjectPrefix = "ScaleSelectedObject=";
        private const string ResetScalePrefix = "ResetScale";
        private const string ForceStereoPrefix = "ForceStereo";
        private const string ShowGridPrefix = "ShowGrid";
        private const string HideGridPrefix = "HideGrid";
        private const string LevelObjectToGridPrefix = "LevelObjectToGrid";
        private const string SaveCameraViewPrefix = "SaveCameraView=";
        private const string DeleteCameraViewPrefix = "DeleteCameraView=";
        private const string RenameCameraViewPrefix = "RenameCameraView=";
        private const string SelectScreenPrefix = "SelectScreen=";
        private const string SetStartupPosPrefix = "SetStartupPos";
        private const string HideScreenPrefix = "HideScreen=";
        private const string SelectObjectPrefix = "SelectObject=";
        private const string UpdateObjectPrefix = "UpdateObject=";
        private const string UpdateObjectCollectionPrefix = "UpdateObjectCollection=";
        private const string LoadAudioResponsedPrefix = "LoadAudioResponsed=";
        private const string LoadPresentationResponsedPrefix = "LoadPresentationResponsed=";
        private const string LoadVideoResponsedPrefix = "LoadVideoResponsed=";
        private const string LoadWikiResponsedPrefix = "LoadWikiResponsed=";
        private const string LoadQWikiResponsedPrefix = "LoadQWikiResponsed=";
        private const string LoadHyperlinkResponsedPrefix = "LoadHyperlinkResponsed=";
        private const string LoadYoutubeResponsedPrefix = "LoadYoutubeResponsed=";
        private const string StartVideoRecordPrefix = "StartVideoRecord";
        // Also the name of the engine's own event when it stops recording (ProcessOutEvent).
        private const string StopVideoRecordPrefix = "StopVideoRecord";
        private const string AnnotationConfigPrefix = "AnnotationConfig=";
        #endregion

        #region Delegates
        /// <summary>
        /// Signatures of the controller's events: a YouTube request passes its EONYoutube, the
        /// background colour update passes the colour as one rgb string, the flag updates pass a
        /// bool, and the annotation event passes an AnnotationSetting.
        /// </summary>
        public delegate void YoutubeLoadRequestedHandler(EONYoutube youtube);
        public delegate void ChangeBackgroundColorHandler();
        public delegate void UpdateBackgroundColorHandler(string rgb);
        public delegate void UpdateAlwaysShowBackgroundColorHandler(bool val);
        public delegate void UpdateIsObjectBackgroundColorHandler(bool val);
        public delegate void AnnotationConfigHandler(AnnotationSetting config);
        public delegate void StopVideoRecordingHandler();
        /// <summary>
        /// Question data travels as JSON text rather than as a typed object.
        /// </summary>
        public delegate void AddEditQuestionEventHandler(string json);
        public delegate void EditPivotPointEventHandler(bool val);
        #endregion

        #region Members
        /// <summary>
        /// Created in the constructor with this controller, so it is set as soon as the object
        /// exists.
        /// </summary>
        private SceneObjectCollection _SceneObjectCollection;
        // What each SavePlan saved, in order, until the engine's FileSaved reply takes it.
        private Queue<EoSInformation> _PendingEoSFileSaved = new Queue<EoSInformation>();
        #endregion

        /// <summary>
        /// The control is passed by reference straight to the base constructor, which runs first,
        /// so the base part is ready before the collection below is given this.
        /// </summary>
        public CreatorEonController(ref AxQuavoTro.AxControl2 talmezo)
            : base(ref talmezo)
        {
            // SceneObjectCollection gets this controller, so the collection is tied to this one
            // instance.
            _SceneObjectCollection = new SceneObjectCollection(this);
        }
    }
}
