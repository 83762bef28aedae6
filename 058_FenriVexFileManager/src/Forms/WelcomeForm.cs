using System.Windows.Forms;
using FenriVexFileManager.Properties;

namespace FenriVexFileManager
{
    /// <summary>
    /// The welcome page shown at start until the user asks not to see it again.
    /// </summary>
    public class WelcomeForm : Form
    {
        private readonly CheckBox _doNotShow;

        public WelcomeForm()
        {
            Forms.DialogLayout.Begin(this, Properties.Resources.FenriVex_File_Manager_Guide);
            Forms.DialogLayout.AddText(this, Properties.Resources.WelcomeVersionText1 + " " + Properties.Resources.WelcomeVersionText2);
            Forms.DialogLayout.AddText(this, Properties.Resources.WelcomePasswordText1 + " " + Properties.Resources.WelcomePasswordText2);
            _doNotShow = Forms.DialogLayout.AddCheckBox(this, "Do not show this again");
            Forms.DialogLayout.AddButtons(this, "OK", null);
        }

        public bool DoNotShow
        {
            get { return _doNotShow.Checked; }
            set { _doNotShow.Checked = value; }
        }
    }
}
