/*
 * Two small enums: where content loads from, and which kind is running.
 */
namespace BelreRel.ViewModel
{
    enum LoadingMode
    {
        Local, 
        Remote
    }

    enum RunningMode
    {
        NA,
        PROTOTYPE,
        SIMULATION,
        SCENE,
        APPLICATION
    }
}
