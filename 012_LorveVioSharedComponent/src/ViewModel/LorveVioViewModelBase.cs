namespace LorveVio.SharedComponent.ViewModel
{
    /// <summary>
    /// Base of the shared and the programs' dialog view models (property change notification).
    /// </summary>
    public abstract class LorveVioViewModelBase : LorveVio.SharedComponent.Model.ViewModelBase
    {
    }
}
