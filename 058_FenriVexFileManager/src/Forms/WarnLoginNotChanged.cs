using System.Windows.Forms;
using FenriVexFileManager.Properties;

namespace FenriVexFileManager.Forms
{
    /// <summary>
    /// Warns that the restored login was not changed; OK goes back to the login form, Cancel leaves it.
    /// </summary>
    public class WarnLoginNotChanged : Form
    {
        public WarnLoginNotChanged()
        {
            DialogLayout.Begin(this, MessageResource.AreYouSureCaption);
            DialogLayout.AddText(this, MessageResource.VaultEditOne);
            DialogLayout.AddButtons(this, "OK", MessageResource.Cancel);
        }
    }
}
