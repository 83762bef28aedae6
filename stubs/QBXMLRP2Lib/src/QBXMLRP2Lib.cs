// Stands in for the qbXML request processor COM type library (QBXMLRP2Lib) (namespace QBXMLRP2Lib): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QBXMLRP2Lib
{
    internal static class NamespaceMarker
    {
    }
}
