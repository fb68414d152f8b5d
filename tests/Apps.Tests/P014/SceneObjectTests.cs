using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using AlnoRa.Controller;
using AlnoRa.Model;
using LorveVio.Control.ContentRepository.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Apps.Tests.P014
{
    /// <summary>
    /// The engine's object JSON through SceneObjectHelper, and the added/updated/selected/removed
    /// events through SceneObjectCollection. CreatorEonController.ProcessOutEvent, which hands the
    /// events on, cannot run here (it also builds WPF annotation settings), nor can the controller's
    /// constructor (engine ActiveX): the collection is driven directly, and its controller is an
    /// unconstructed instance that only returns the collection, as the real one does.
    /// </summary>
    public class SceneObjectTests
    {
        const string Chair = @"{ ""id"": ""0f8fad5b-d9cb-469f-a165-70867728950e"", ""frameName"": ""Frame_1"",
            ""prototype"": ""chair.eop"", ""prototypeUrl"": ""http://portal.example/chair.eop"",
            ""thumbnail"": ""chair.png"", ""thumbnailUrl"": ""http://portal.example/chair.png"",
            ""displayName"": ""Chair"", ""type"": ""object"", ""categories"": ""Furniture"", ""remoteID"": 12,
            ""fileSize"": 2048, ""version"": 3, ""description"": ""A chair"", ""keywords"": ""seat"", ""author"": ""Demo"",
            ""OrderID"": 4, ""visible"": false, ""locked"": true,
            ""position"": [1.5, 0, -2], ""orientation"": [0, 90, 0], ""scale"": [2, 2, 2],
            ""isSmartObject"": true, ""bboxSize"": [0.5, 1, 0.5], ""bboxCenter"": [0, 0.5, 0] }";

        [Fact]
        public void EngineObjectJsonIsReadAndWrittenBack()
        {
            JObject engine = JObject.Parse(Chair);
            SceneObject so = SceneObjectHelper.EonObjectToSceneObject(null, engine);

            Assert.Equal(new Guid("0f8fad5b-d9cb-469f-a165-70867728950e"), so.ID);
            Assert.Equal("Chair", so.DisplayName);
            Assert.Equal(ContentType.Object, so.Type);
            Assert.Equal(false, so.IsVisible);
            Assert.Equal(true, so.IsLocked);
            Assert.Equal(1.5, so.Position.X);
            Assert.Equal(90, so.Orientation.Y);
            Assert.Equal(12, so.RemoteID);

            // remoteID, fileSize and version go back as strings; the vectors and box as floats.
            JObject written = JObject.Parse(SceneObjectHelper.SceneObjectToEonObjectString(so));
            foreach (JProperty p in engine.Properties().Where(p => p.Name != "type"))
            {
                if (p.Value is JArray)
                    Assert.Equal(p.Value.Values<double>(), written[p.Name].Values<double>());
                else
                    Assert.Equal(p.Value.ToString(), written[p.Name].ToString());
            }
        }

        [Fact]
        public void PartialUpdateLeavesVisibilityAndLockOut()
        {
            // A rename or move is sent as a copy holding the frame name, id and the changed field:
            // an unknown visibility must not be sent as "visible": true, or hidden objects reappear.
            SceneObject update = new SceneObject("Frame_1", Guid.NewGuid());
            JObject written = JObject.Parse(SceneObjectHelper.SceneObjectToEonObjectString(update));

            Assert.Equal("Frame_1", (string)written["frameName"]);
            Assert.Null(written["visible"]);
            Assert.Null(written["locked"]);
        }

        static SceneObjectCollection NewCollection()
        {
            CreatorEonController controller = (CreatorEonController)RuntimeHelpers.GetUninitializedObject(typeof(CreatorEonController));
            SceneObjectCollection collection = new SceneObjectCollection(controller);
            typeof(CreatorEonController).GetField("_SceneObjectCollection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, collection);
            return collection;
        }

        [Fact]
        public void SceneContentsLeaveOutAnObjectWithoutPrototype()
        {
            // The scene save dialog lists the scene's own contents; an engine object may have no prototype.
            SceneObjectCollection collection = NewCollection();
            collection.AddSceneObjectJSON(@"{ ""id"": ""6f9619ff-8b86-d011-b42d-00c04fc964ff"", ""displayName"": ""Lamp"", ""type"": ""object"" }");
            Assert.Single(collection);
            Assert.Empty(collection.SceneLocalContents());
        }

        [Fact]
        public void EngineEventsAddUpdateSelectAndRemoveObjects()
        {
            SceneObjectCollection collection = NewCollection();
            List<string> events = new List<string>();
            collection.SceneObjectAdded += so => events.Add("added " + so.DisplayName);
            collection.SceneObjectUpdated += so => events.Add("updated " + so.DisplayName);
            collection.SceneObjectSelected += so => events.Add("selected " + (so == null ? "none" : so.DisplayName));
            collection.SceneObjectRemoved += so => events.Add("removed " + so.DisplayName);

            collection.AddSceneObjectJSON(Chair);
            collection.AddSceneObjectJSON(Chair);
            Assert.Single(collection);
            SceneObject chair = collection[0];

            // Rename and move: what the engine leaves out keeps its value (the chair stays hidden).
            collection.UpdateSceneObjectJSON(@"{ ""id"": ""0f8fad5b-d9cb-469f-a165-70867728950e"", ""displayName"": ""Armchair"", ""position"": [3, 0, -2] }");
            Assert.Equal("Armchair", chair.DisplayName);
            Assert.Equal(3, chair.Position.X);
            Assert.Equal(false, chair.IsVisible);
            Assert.Equal(true, chair.IsLocked);

            Assert.True(collection.SelectSceneObjectJSON("0F8FAD5B-D9CB-469F-A165-70867728950E"));
            Assert.Equal(true, chair.IsSelected);
            Assert.False(collection.SelectSceneObjectJSON(Guid.NewGuid().ToString()));

            collection.RemoveSceneObjectJSON(@"{ ""id"": ""0F8FAD5B-D9CB-469F-A165-70867728950E"" }");
            Assert.Empty(collection);

            Assert.Equal(new[] { "added Chair", "updated Armchair", "selected Armchair", "updated Armchair",
                                 "updated Armchair", "selected none", "removed Armchair" }, events);
        }
    }
}
