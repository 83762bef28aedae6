// Stands in for the certificate WPF controls' helpers (FenriVex.Certificate.Wpf.Controls) (namespace FenriVex.Certificate.Wpf.Controls.Helper): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace FenriVex.Certificate.Wpf.Controls.Helper
{
    internal static class NamespaceMarker
    {
    }
}
