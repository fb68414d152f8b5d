using System.Collections.Generic;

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
                try
                {
                    // Scenes above the target, including null entries, are discarded. If the ID is
                    // absent, Pop on the emptied stack throws, and the catch returns null with the
                    // stack left empty.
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
