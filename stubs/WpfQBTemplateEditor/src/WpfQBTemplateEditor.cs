// Stands in for the form template editor (WpfQBTemplateEditor) (namespace WpfQBTemplateEditor): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the editor's static command event the bridge listens to.
using System;
using System.Windows;
using System.Windows.Controls;

namespace WpfQBTemplateEditor
{
    public class QBETemplateCmdArgs : EventArgs
    {
    }

    public class QBTemplateData
    {
    }

    public class QBTemplateEditor : UserControl
    {
        /// <summary>Raised when the template editor asks the host to run one of its commands.</summary>
        public static event EventHandler<QBETemplateCmdArgs> QBTemplateCmd;
    }
}
