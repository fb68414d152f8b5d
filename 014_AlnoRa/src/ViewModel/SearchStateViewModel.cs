/*
 * Holds an online search's state and result count; the default constructor starts at IDLE with
 * zero results.
 */
using ActiproSoftware.Windows.Controls.Ribbon;

using LorveVio.SharedComponent;

namespace AlnoRa.ViewModel
{
    class SearchStateViewModel
    {
        public SearchStateViewModel()
        {
            State = OnlineSearchState.IDLE;
            NoOfResultItems = 0;
        }

        public SearchStateViewModel(OnlineSearchState s, int n)
        {
            State = s;
            NoOfResultItems = n;
        }

        public OnlineSearchState State { set; get; }
        public int NoOfResultItems { set; get; }
    }
}
