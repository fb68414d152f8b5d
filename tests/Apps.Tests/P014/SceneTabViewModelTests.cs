/*
 * Builds scene objects from minimal engine JSON and sorts them with SceneObjectComparer through
 * ArrayList.Sort, which takes the non-generic comparer. The two screen frames must land in the
 * "Coliseum Presentation Screens" group ahead of the rest, and the other objects are compared
 * without regard to case.
 */
using System.Collections;
using AlnoRa.Model;
using AlnoRa.ViewModel;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Apps.Tests.P014
{
    /// <summary>
    /// The scene tab's object order: presentation screens first, the rest by "name (type)".
    /// </summary>
    public class SceneTabViewModelTests
    {
        /// <summary>
        /// Gives each object a fresh id. Only frameName, displayName and type vary, and the frame
        /// name is what separates the screens from ordinary objects in this test.
        /// </summary>
        static SceneObject Make(string frame, string name, string type)
        {
            return SceneObjectHelper.EonObjectToSceneObject(null, JObject.Parse(
                "{ \"id\": \"" + System.Guid.NewGuid() + "\", \"frameName\": \"" + frame + "\", \"displayName\": \"" + name + "\", \"type\": \"" + type + "\" }"));
        }

        [Fact]
        public void SceneObjectComparerPutsScreensFirstThenSortsByGroup()
        {
            SceneObject screen = Make("VideoScreen", "Video", "object");
            SceneObject slides = Make("SlidesScreen", "Slides", "object");
            SceneObject chair = Make("Frame_1", "Chair", "object");
            SceneObject apple = Make("Frame_2", "apple", "object");

            ArrayList list = new ArrayList { chair, screen, apple, slides };
            list.Sort(new SceneObjectComparer());

            Assert.Equal("Coliseum Presentation Screens", ((SceneObject)list[0]).LogicalGroup);
            Assert.Equal("Coliseum Presentation Screens", ((SceneObject)list[1]).LogicalGroup);
            // Case-insensitive: "apple" before "Chair".
            Assert.Same(apple, list[2]);
            Assert.Same(chair, list[3]);
            // Two screens compare as equal, so their order after Sort is not fixed; that is why
            // only the group of the first two entries is checked.
            Assert.Equal(0, new SceneObjectComparer().Compare(screen, slides));
        }
    }
}
