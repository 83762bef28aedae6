// Stands in for the shared cross-DLL helpers (CrossDlls) (namespace CrossDlls): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. 040 only imports this namespace (Module1.9.cs) and calls nothing in it; the empty marker lets that import compile.
using System;
using System.Windows;
using System.Windows.Controls;

namespace CrossDlls
{
    internal static class NamespaceMarker
    {
    }
}
