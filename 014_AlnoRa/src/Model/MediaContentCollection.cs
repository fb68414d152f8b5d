/*
 * Names an observable list of LocalContentViewModel items, so bound views hear about additions and
 * removals.
 */
using System.Collections.ObjectModel;

namespace AlnoRa.Model
{
    class MediaContentCollection : ObservableCollection<LocalContentViewModel>
    {
    }
}
