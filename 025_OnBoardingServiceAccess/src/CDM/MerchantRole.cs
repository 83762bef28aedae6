/*
 * MerchantRoleBase subtype that adds nothing and is serialized under the MerchantRole contract
 * name.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    [System.Runtime.Serialization.DataContractAttribute(Name="MerchantRole", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class MerchantRole : MerchantRoleBase
    {
    }
}
