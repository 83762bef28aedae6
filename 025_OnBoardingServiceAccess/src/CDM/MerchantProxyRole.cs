/*
 * MerchantRoleBase subtype with no members of its own; only its contract name differs.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    [System.Runtime.Serialization.DataContractAttribute(Name="MerchantProxyRole", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class MerchantProxyRole : MerchantRoleBase
    {
    }
}
