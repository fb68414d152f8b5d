// Stand-in for the meeting client iC3D_Client: the meeting host is not available, so each
// request is logged and no meeting window opens.
using System.Reflection;
using log4net;

namespace iC3D_Client
{
    public class ColiseumManager : IColiseum
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void JoinMeeting()
        {
            log.Info("Meeting client not available: join meeting (no id) requested");
        }

        public void JoinMeeting(int meetingId)
        {
            log.Info("Meeting client not available: join meeting " + meetingId + " requested");
        }

        public void MeetNow(int userId, int contentId)
        {
            log.Info("Meeting client not available: meet now for user " + userId + " with content " + contentId + " requested");
        }
    }
}
