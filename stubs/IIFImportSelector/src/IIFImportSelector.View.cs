// Stands in for the IIF import selector screen (IIFImportSelector) (namespace IIFImportSelector.View): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. ShowIifImportSelector opens this window, owned by the host's
// window and centred in the rectangle it is given; here it is an empty WPF window with no import choices.
using System;
using System.Windows;
using System.Windows.Controls;

namespace IIFImportSelector.View
{
    public class IIFImportView : Window
    {
    }
}
