using System.Windows.Forms;
using FenriVexFileManager.Properties;

namespace FenriVexFileManager.Forms
{
    /// <summary>
    /// Warns that a folder holds no client folders; OK adds the folder itself as a client.
    /// </summary>
    public class WarnNoFoldersForm : Form
    {
        private readonly Label _text;

        public WarnNoFoldersForm()
        {
            DialogLayout.Begin(this, MessageResource.FolderMissingCaption);
            _text = DialogLayout.AddText(this, MessageResource.NoFoldersWarning);
            DialogLayout.AddButtons(this, "OK", MessageResource.Cancel);
        }

        public string FolderName
        {
            get { return _text.Tag as string; }
            set
            {
                _text.Tag = value;
                _text.Text = value + ": " + MessageResource.NoFoldersWarning;
            }
        }
    }
}
