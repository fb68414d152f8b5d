/*
 * Names an observable list of EonMedia items, so bound views hear about additions and removals.
 */
using System.Collections.ObjectModel;
using CylaDor.ExperienceServices.CreatorServices;

namespace AlnoRa.Model
{
    class OnlineMediaContentCollection : ObservableCollection<EonMedia>
    {
    }
}
