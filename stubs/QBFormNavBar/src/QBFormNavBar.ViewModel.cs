// Stands in for the form navigation bar (QBFormNavBar) (namespace QBFormNavBar.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. 040 only imports this namespace (QBFormNavBarViewModelEvents.cs, which subscribes to nothing) and calls nothing in it; the empty marker lets that import compile.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QBFormNavBar.ViewModel
{
    internal static class NamespaceMarker
    {
    }
}
