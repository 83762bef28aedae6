/*
 * ReferenceType subtype with no added members, used as the type of MerchantRoleBase.ParentRef.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    [System.Runtime.Serialization.DataContractAttribute(Name="MerchantReferenceType", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class MerchantReferenceType : ReferenceType
    {
    }
}
