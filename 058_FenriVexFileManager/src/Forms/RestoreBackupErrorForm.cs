using System.Windows.Forms;
using FenriVexFileManager.Properties;

namespace FenriVexFileManager.Forms
{
    /// <summary>
    /// Tells that the backup could not be opened with the name and key given; the restore is then asked again.
    /// </summary>
    public class RestoreBackupErrorForm : Form
    {
        public RestoreBackupErrorForm()
        {
            DialogLayout.Begin(this, MessageResource.ErrorCaption);
            DialogLayout.AddText(this, MessageResource.BackupRestoreErrorMessage);
            DialogLayout.AddButtons(this, "OK", null);
        }
    }
}
