/*
 * Success reply that adds nothing to AbstractResponse; its type alone signals success.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="SuccessResponse", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class SuccessResponse : AbstractResponse
    {
    }
}
