namespace LorveVio.SharedComponent.Model
{
    /// <summary>
    /// Base of the view models that describe a piece of content (metadata of media items, local
    /// content entries).
    /// </summary>
    public abstract class EonContentViewModelBase : ViewModelBase
    {
    }
}
