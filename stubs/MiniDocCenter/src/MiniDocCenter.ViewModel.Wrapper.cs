// Stands in for the mini Doc Center panel (MiniDocCenter) (namespace MiniDocCenter.ViewModel.Wrapper): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. 040 only imports this namespace and calls nothing in it.
using System;
using System.Windows;
using System.Windows.Controls;

namespace MiniDocCenter.ViewModel.Wrapper
{
    internal static class NamespaceMarker
    {
    }
}
