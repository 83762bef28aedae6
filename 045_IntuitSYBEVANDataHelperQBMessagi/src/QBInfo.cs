/*
 * Process-wide singleton holding the host's major version and whether the messenger window is
 * visible. QBInterAppCmds and QBSharedMemory append the version to names they register, so it must
 * be set before those are first used.
 */
namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    public class QBInfo
    {
        private static QBInfo s_this = new QBInfo();

        public static QBInfo GetInstance()
        {
            return s_this;
        }

        private string m_qbMajorVer = string.Empty;
        private bool m_haveSetQBMajorVer;
        private bool m_QBMessengerVisible = true;

        private QBInfo()
        {
        }

        public string QBMajorVersion
        {
            get
            {
                return m_qbMajorVer;
            }
        }

        public bool QBMessengerVisible
        {
            get
            {
                return m_QBMessengerVisible;
            }
            set
            {
                m_QBMessengerVisible = value;
            }
        }

        public void SetQBMajorVersion(string qbMajorVer)
        {
            // Only the first call takes effect, even if it passes an empty string; later calls are
            // silently ignored.
            if (!m_haveSetQBMajorVer)
            {
                m_qbMajorVer = qbMajorVer;
                m_haveSetQBMajorVer = true;
            }
        }
    }
}
