// Stands in for the qbXML request processor COM type library (QBXMLRP2Lib) (namespace QBXMLRP2Lib): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. 040 only imports this namespace (Module1.3.cs) and calls nothing in it; the empty marker lets that import compile.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QBXMLRP2Lib
{
    internal static class NamespaceMarker
    {
    }
}
