// Stands in for the form template editor (WpfQBTemplateEditor) (namespace WpfQBTemplateEditor): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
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
    }
}
