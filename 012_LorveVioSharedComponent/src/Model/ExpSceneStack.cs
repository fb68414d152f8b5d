using System.Collections.Generic;
using System.Linq;

namespace LorveVio.SharedComponent.Model
{
    public class ExpSceneStack : Stack<ExpScene>
    {
        //Pop until found the ID and return the corresponse scene
        public ExpScene PopTo(int ID)
        {
            ExpScene ret;
            if (Count > 0)
            {
                // An ID that is not in the stack returns null and keeps every scene.
                if (!this.Any(scene => scene != null && scene.ID == ID))
                    return null;
                try
                {
                    // Scenes above the target, including null entries, are discarded.
                    ret = Pop();
                    while (ret == null || ret.ID != ID) ret = Pop();
                } catch { ret = null; }
            }
            else
                return null;
            return ret;
        }
    }
}
