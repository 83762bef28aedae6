// Stands in for the IIF import selector screen (IIFImportSelector) (namespace IIFImportSelector.View): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace IIFImportSelector.View
{
    public class IIFImportView : Window
    {
    }
}
