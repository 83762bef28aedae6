/*
 * Abstract subtype of ReferenceType with no members, serialized under its own CDMObjectRef
 * contract name.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    [System.Runtime.Serialization.DataContractAttribute(Name="CDMObjectRef", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public abstract class CDMObjectRef : ReferenceType
    {
    }
}
