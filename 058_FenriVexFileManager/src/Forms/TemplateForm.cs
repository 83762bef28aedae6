/*
 * Dialog shell with headings, an empty central panel and OK/Cancel/Help buttons.
 */
using FenriVexFileManager.UIComponents;
using System.Windows.Forms;

namespace FenriVexFileManager.Forms
{
    public partial class TemplateForm : Form
    {
        public TemplateForm()
        {
            InitializeComponent();
        }
    }
}
