// Stands in for the native shell's managed side (QBDTNativeShell) (namespace QBDTNativeShell.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QBDTNativeShell.Model
{
    public static class QBDTNativeShellOptions
    {
    }
}
