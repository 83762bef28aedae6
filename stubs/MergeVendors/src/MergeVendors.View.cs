// Stands in for the merge vendors screen (MergeVendors) (namespace MergeVendors.View): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. 040 only imports this namespace and calls nothing in it.
using System;
using System.Windows;
using System.Windows.Controls;

namespace MergeVendors.View
{
    internal static class NamespaceMarker
    {
    }
}
