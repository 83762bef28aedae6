/*
 * Describes how card payments are taken. It holds three integer values, for keyed entry with
 * imprint, keyed entry without imprint and swiped terminal entry, and three yes-or-no flags, for
 * retail, mail or phone order, and internet. All six are non-nullable ints or bools, so each is
 * paired with a Specified flag. The twelve properties together let a caller tell a real 0 or false
 * apart from a value that was never supplied.
 */
#pragma warning disable

namespace OnBoardingServiceAccess.CDM
{
    using System.Xml.Serialization;
    
    [System.Runtime.Serialization.DataContractAttribute(Name="CreditCardProcessingChannel", Namespace="http://www.intuit.com/psd/cdm/v1")]
    public class CreditCardProcessingChannel
    {
         
        /// <summary>
        /// Set each int field together with its Specified partner. Assigning only the number leaves
        /// the flag false, and XmlSerializer then drops the number when writing.
        /// </summary>
        private int terminalKeyWithImprintField;
        
        private bool terminalKeyWithImprintFieldSpecified;
        
        private int terminalKeyNoImprintField;
        
        private bool terminalKeyNoImprintFieldSpecified;
        
        private int terminalSwipedField;
        
        private bool terminalSwipedFieldSpecified;
        
        /// <summary>
        /// The three channel booleans start false, and so do their flags, so an untouched instance
        /// claims none of the channels and sends none of them.
        /// </summary>
        private bool retailField;
        
        private bool retailFieldSpecified;
        
        private bool mailPhoneOrderField;
        
        private bool mailPhoneOrderFieldSpecified;
        
        private bool internetField;
        
        private bool internetFieldSpecified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TerminalKeyWithImprint
        {
            get
            {
                return this.terminalKeyWithImprintField;
            }
            set
            {
                this.terminalKeyWithImprintField = value;
            }
        }
        
        /// <summary>
        /// Example: TerminalKeyWithImprint = 0 with this flag true writes an element holding 0. The
        /// same 0 with the flag false writes nothing, and after reading, the flag tells the two
        /// cases apart.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TerminalKeyWithImprintSpecified
        {
            get
            {
                return this.terminalKeyWithImprintFieldSpecified;
            }
            set
            {
                this.terminalKeyWithImprintFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TerminalKeyNoImprint
        {
            get
            {
                return this.terminalKeyNoImprintField;
            }
            set
            {
                this.terminalKeyNoImprintField = value;
            }
        }
        
        /// <summary>
        /// Flag for TerminalKeyNoImprint under the same rule. XmlIgnore hides it from the XML, but
        /// its DataMember attribute makes DataContractSerializer send it as a separate member.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TerminalKeyNoImprintSpecified
        {
            get
            {
                return this.terminalKeyNoImprintFieldSpecified;
            }
            set
            {
                this.terminalKeyNoImprintFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TerminalSwiped
        {
            get
            {
                return this.terminalSwipedField;
            }
            set
            {
                this.terminalSwipedField = value;
            }
        }
        
        /// <summary>
        /// Flag for TerminalSwiped. When XML is read, it becomes true only if a TerminalSwiped
        /// element was present.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TerminalSwipedSpecified
        {
            get
            {
                return this.terminalSwipedFieldSpecified;
            }
            set
            {
                this.terminalSwipedFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Retail
        {
            get
            {
                return this.retailField;
            }
            set
            {
                this.retailField = value;
            }
        }
        
        /// <summary>
        /// For a bool the flag matters even more, because without it false and not given would look
        /// the same.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetailSpecified
        {
            get
            {
                return this.retailFieldSpecified;
            }
            set
            {
                this.retailFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MailPhoneOrder
        {
            get
            {
                return this.mailPhoneOrderField;
            }
            set
            {
                this.mailPhoneOrderField = value;
            }
        }
        
        /// <summary>
        /// Flag for MailPhoneOrder. Set it to true along with MailPhoneOrder = false to state
        /// explicitly that this channel is not used.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MailPhoneOrderSpecified
        {
            get
            {
                return this.mailPhoneOrderFieldSpecified;
            }
            set
            {
                this.mailPhoneOrderFieldSpecified = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Internet
        {
            get
            {
                return this.internetField;
            }
            set
            {
                this.internetField = value;
            }
        }
        
        /// <summary>
        /// Flag for Internet, following the same pairing rule as the other five flags.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool InternetSpecified
        {
            get
            {
                return this.internetFieldSpecified;
            }
            set
            {
                this.internetFieldSpecified = value;
            }
        }
    }
}
