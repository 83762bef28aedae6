/*
 * Failure reply. It inherits the request echo and timing fields from AbstractResponse and adds a
 * list of ErrorDetail problems.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="ErrorResponse", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class ErrorResponse : AbstractResponse
    {
        
        /// <summary>
        /// Null until assigned, so callers should not assume that at least one problem is present.
        /// </summary>
        private System.Collections.Generic.List<ErrorDetail> problemField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ErrorDetail> Problem
        {
            get
            {
                return this.problemField;
            }
            set
            {
                this.problemField = value;
            }
        }
    }
}
