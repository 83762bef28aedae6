// Stands in for the batch enter/edit transactions (Intuit.BEE) (namespace Intuit.BEE.BDT): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Intuit.BEE.BDT
{
    internal static class NamespaceMarker
    {
    }
}
