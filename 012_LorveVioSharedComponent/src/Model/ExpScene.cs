namespace LorveVio.SharedComponent.Model
{   
    public class ExpScene
    {
        private static int _GlobalIDCount=0;
        private int _ID;
        public ExpScene()
        {
            // IDs come from a process-wide counter starting at 0, so each instance gets a distinct
            // local ID.
            _ID = _GlobalIDCount++;
        }
        //ID is a read-only property
        public int ID { get { return _ID; } }

        //SceneRemoteID is when publishing a scene to server, the server will generate an ID and store it here
        public int SceneRemoteID { get; set; }
        public string SceneName{get; set;}
        public string SceneDescription { get; set; }
        public string SceneThumbnailPath { get; set; }
        public string ScenePath { get; set; }
        /// <summary>
        /// Equality uses the local ID only. Two scenes with the same remote ID and name are still
        /// unequal.
        /// </summary>
        public override bool Equals(object obj) 
        {
            return (obj is ExpScene) && ((obj as ExpScene).ID == ID);
        }
    }
}
