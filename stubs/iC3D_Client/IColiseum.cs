// Stand-in for the meeting client iC3D_Client: the meeting interface the players call.
namespace iC3D_Client
{
    public interface IColiseum
    {
        /// <summary>Opens the meeting client and lets the user pick a meeting.</summary>
        void JoinMeeting();

        /// <summary>Joins the meeting with the given id.</summary>
        void JoinMeeting(int meetingId);

        /// <summary>Starts a meeting now for the user, with the given content.</summary>
        void MeetNow(int userId, int contentId);
    }
}
