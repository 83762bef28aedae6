// Stands in for the form navigation bar (QBFormNavBar) (namespace QBFormNavBar): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. 040 imports this namespace (Module1.3.cs); the empty marker lets that import compile. What 040 sets on the
// bar (its images' multi-monitor mode) is in QBFormNavBar.ImageProperty.cs.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QBFormNavBar
{
    internal static class NamespaceMarker
    {
    }
}
