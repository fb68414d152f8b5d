/*
 * Checks that ExpSceneStack.PopTo, given a scene ID, removes that scene and all scenes pushed
 * after it and returns it. An ID that is not in the stack returns null and leaves the stack
 * unchanged.
 */
using LorveVio.SharedComponent.Model;
using Xunit;

namespace Apps.Tests.P012
{
    public class ExpSceneStackTests
    {
        [Fact]
        public void PopToDropsTheScenesAboveTheOnePicked()
        {
            var stack = new ExpSceneStack();
            var first = new ExpScene { SceneName = "first" };
            var second = new ExpScene { SceneName = "second" };
            stack.Push(first);
            stack.Push(second);
            stack.Push(new ExpScene { SceneName = "third" });

            Assert.Same(second, stack.PopTo(second.ID));
            Assert.Single(stack);
            Assert.Same(first, stack.Peek());
        }

        [Fact]
        public void PopToAnUnknownSceneKeepsTheStack()
        {
            var stack = new ExpSceneStack();
            Assert.Null(stack.PopTo(0));

            stack.Push(new ExpScene());
            // -1 matches no pushed scene, so nothing is removed.
            Assert.Null(stack.PopTo(-1));
            Assert.Single(stack);
        }
    }
}
