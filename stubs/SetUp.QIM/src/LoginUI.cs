// Stand-in for the sign-in service's sign-in dialog (SetUp.QIM.LoginUI), written from its caller in part 018.
// No sign-in page can be shown here: the dialog shows nothing, answers OK when the token file named by
// QBIDENTITY_TOKEN_FILE holds a signed-in user's tokens, and Cancel when it does not.
using System.Windows.Forms;

namespace SetUp.QIM
{
    public class LoginUI
    {
        public LoginUI(bool mode)
        {
        }

        public DialogResult ShowDialog()
        {
            return QBIdentityManager.Instance.GetOauthTokens() != null ? DialogResult.OK : DialogResult.Cancel;
        }
    }
}
