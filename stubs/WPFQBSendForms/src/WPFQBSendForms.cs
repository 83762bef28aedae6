// Stands in for the send forms screen (WPFQBSendForms) (namespace WPFQBSendForms): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace WPFQBSendForms
{
    public class QBSendFormCmdArgs : EventArgs
    {
    }

    public class SendFormDataMgr
    {
    }

    public class QBSendForm
    {
    }
}
