using System;

namespace IObjectSafetyTLB
{
    /// <summary>
    /// IObjectSafety (xmlfile.cs) carries [TypeIdentifier] as an embedded interop type, whose canonical type library
    /// assembly is not here; found in the interface's own namespace first, this attribute makes it this assembly's
    /// own type, so callers of XMLFile (tests, scripts) can bind to it.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
    }
}
