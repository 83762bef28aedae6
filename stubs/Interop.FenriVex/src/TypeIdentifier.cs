// Stands in for the interop assemblies' own identity: 056's embedded interop files mark their types
// [TypeIdentifier] (local copies of a type library's types). Built here as the canonical types, that attribute
// binds to these (found in the files' own namespace before System.Runtime.InteropServices), so the types are
// ordinary COM interfaces of this assembly rather than local copies needing another assembly.
using System;
using System.Runtime.InteropServices;

[assembly: ImportedFromTypeLib("FenriVex")]

namespace FenriVex
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute() { }
        public TypeIdentifierAttribute(string scope, string identifier) { }
    }
}

namespace QBAddInManager
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class TypeIdentifierAttribute : Attribute { }
}
