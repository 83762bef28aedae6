using System.Windows.Forms;
using FenriVexFileManager.Properties;

namespace FenriVexFileManager.Forms
{
    /// <summary>
    /// Tells that the licence details were not accepted.
    /// </summary>
    public class DisplayError : Form
    {
        public DisplayError()
        {
            DialogLayout.Begin(this, MessageResource.ErrorCaption);
            DialogLayout.AddText(this, "The license details could not be verified.");
            DialogLayout.AddButtons(this, "OK", null);
        }
    }
}
