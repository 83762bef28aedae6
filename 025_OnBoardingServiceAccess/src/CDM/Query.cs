/*
 * Request that carries a statement string along with the inherited RequestId.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Query", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class Query : AbstractRequest
    {
        
        /// <summary>
        /// Passed on exactly as given; this class neither parses nor checks the statement text.
        /// </summary>
        private string statementField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Statement
        {
            get
            {
                return this.statementField;
            }
            set
            {
                this.statementField = value;
            }
        }
    }
}
