// Stands in for the merchant services screens (MMS) (namespace MMS.UI): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace MMS.UI
{
    internal static class NamespaceMarker
    {
    }
}
