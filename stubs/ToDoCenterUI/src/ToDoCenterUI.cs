// Stands in for the to-do center's windows (ToDoCenterUI) (namespace ToDoCenterUI): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. 040 only imports this namespace (Module1.17.cs) and calls nothing in it; the empty marker lets that import compile.
using System;
using System.Windows;
using System.Windows.Controls;

namespace ToDoCenterUI
{
    internal static class NamespaceMarker
    {
    }
}
