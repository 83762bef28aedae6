/*
 * Carries one error's details as four separate strings: a code, a message, a description and a
 * DBCode. None is filled from another, and no link between them is enforced.
 */
namespace OnBoardingServiceAccess.CDM
{
    [System.Runtime.Serialization.DataContractAttribute(Name = "ErrorDetail", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class ErrorDetail
    {
        /// <summary>
        /// Code and DBCode are independent members, so either may be null while the other is set. A
        /// consumer must read whichever one it keys on.
        /// </summary>
        private string codeField;

        private string messageField;

        private string descField;

        private string dBCodeField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Code
        {
            get
            {
                return this.codeField;
            }
            set
            {
                this.codeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message
        {
            get
            {
                return this.messageField;
            }
            set
            {
                this.messageField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Desc
        {
            get
            {
                return this.descField;
            }
            set
            {
                this.descField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DBCode
        {
            get
            {
                return this.dBCodeField;
            }
            set
            {
                this.dBCodeField = value;
            }
        }
    }
}
