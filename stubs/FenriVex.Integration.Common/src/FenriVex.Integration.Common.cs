// Stands in for the FenriVex integration common library (FenriVex.Integration.Common) (namespace FenriVex.Integration.Common): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace FenriVex.Integration.Common
{
    internal static class NamespaceMarker
    {
    }
}
