// Stands in for the 1099 wizard (QB1099Wizard) (namespace QB1099Wizard.Commands): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QB1099Wizard.Commands
{
    internal static class NamespaceMarker
    {
    }
}
