// Stands in for the AXLBridge type library's interop assembly. 056's embedded copy of the GenerateData delegate
// (056_FenriVex/src/AXLBridge) is built here as the canonical type: its [TypeIdentifier] binds to the attribute
// below (found in the file's own namespace first), so the delegate is this assembly's own type.
using System;
using System.Runtime.InteropServices;

[assembly: ImportedFromTypeLib("AXLBridge")]

namespace AXLBridge
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute(string scope, string identifier) { }
    }
}
