/*
 * Declares one contract, LoadObject, which takes a single string argument.
 */
using System.Windows.Threading;

namespace AlnoRa.Controller {
    internal interface iCreatorEon{
        void LoadObject(string objuri);
    }
}
