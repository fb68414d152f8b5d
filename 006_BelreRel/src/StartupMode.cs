/*
 * Names the modes the program can start in, such as loading a scene or joining a meeting.
 */
namespace BelreRel
{
    public enum StartupMode
    {
        NormalPlayer,
        NormalColiseum,
        LoadScene,
        JoinMeeting,
        StartMeeting,
        LoadApplication,
        LoadPrototype,
        LoadSimulation
    };
}
