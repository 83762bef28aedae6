/*
 * Defines acknowledgement contracts as a three-level chain. The abstract root holds an object's
 * identity: its name, id, source domain, version and version type. An abstract middle layer adds
 * request and batch ids, a message code, the message text and a generation time. Of the two
 * concrete leaves, ObjectStateTxn adds a start and end state, a processed time and one more id,
 * while ObjectAcknowledgement adds nothing. Both abstract classes list their subtypes with
 * XmlInclude, so XmlSerializer can write and read either leaf where a base type is declared.
 */
namespace OnBoardingServiceAccess.CDM
{
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectAckBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectStateTxn))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectAcknowledgement))]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ObjectIdBaseProfile", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public abstract class ObjectIdBaseProfile
    {
        /// <summary>
        /// The field's type is spelled objectName in lower case while the property is ObjectName.
        /// C# keeps the two names apart only by case.
        /// </summary>
        private objectName objectNameField;

        private string objectIdField;

        private SrcDomainEnum objectIdDomainField;

        /// <summary>
        /// ObjectVersion and ObjectVersionType are value types without Specified flags. Both
        /// serializers always write them, giving 0 and the enum's default when they were never set.
        /// </summary>
        private decimal objectVersionField;

        private ObjectVersionTypeEnum objectVersionTypeField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public objectName ObjectName
        {
            get
            {
                return this.objectNameField;
            }
            set
            {
                this.objectNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectId
        {
            get
            {
                return this.objectIdField;
            }
            set
            {
                this.objectIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SrcDomainEnum ObjectIdDomain
        {
            get
            {
                return this.objectIdDomainField;
            }
            set
            {
                this.objectIdDomainField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal ObjectVersion
        {
            get
            {
                return this.objectVersionField;
            }
            set
            {
                this.objectVersionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectVersionTypeEnum ObjectVersionType
        {
            get
            {
                return this.objectVersionTypeField;
            }
            set
            {
                this.objectVersionTypeField = value;
            }
        }
    }

    /// <summary>
    /// Lists both leaves again so that they serialize where ObjectAckBase is the declared type, not
    /// only under ObjectIdBaseProfile.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectStateTxn))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ObjectAcknowledgement))]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ObjectAckBase", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public abstract class ObjectAckBase : ObjectIdBaseProfile
    {
        private string ackRequestIdField;

        private string ackBatchIdField;

        private AckMessageCodeEnum ackMessageCodeField;

        private string ackMessageField;

        /// <summary>
        /// AckGenerated has no Specified flag. An unset value stays DateTime.MinValue and is still
        /// written by both serializers.
        /// </summary>
        private System.DateTime ackGeneratedField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AckRequestId
        {
            get
            {
                return this.ackRequestIdField;
            }
            set
            {
                this.ackRequestIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AckBatchId
        {
            get
            {
                return this.ackBatchIdField;
            }
            set
            {
                this.ackBatchIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public AckMessageCodeEnum AckMessageCode
        {
            get
            {
                return this.ackMessageCodeField;
            }
            set
            {
                this.ackMessageCodeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AckMessage
        {
            get
            {
                return this.ackMessageField;
            }
            set
            {
                this.ackMessageField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AckGenerated
        {
            get
            {
                return this.ackGeneratedField;
            }
            set
            {
                this.ackGeneratedField = value;
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name = "ObjectStateTxn", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class ObjectStateTxn : ObjectAckBase
    {
        private ObjectStateEnum objectStateStartField;

        /// <summary>
        /// Only the start state has a Specified flag. ObjectStateStart can be left out of
        /// XmlSerializer output, while ObjectStateEnd, ObjectProcessed and ObjectIHUBId follow
        /// their usual rules. The two value types among them are always written, and the string is
        /// omitted only when null.
        /// </summary>
        private bool objectStateStartFieldSpecified;

        private ObjectStateEnum objectStateEndField;

        private System.DateTime objectProcessedField;

        private string objectIHUBIdField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectStateEnum ObjectStateStart
        {
            get
            {
                return this.objectStateStartField;
            }
            set
            {
                this.objectStateStartField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ObjectStateStartSpecified
        {
            get
            {
                return this.objectStateStartFieldSpecified;
            }
            set
            {
                this.objectStateStartFieldSpecified = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectStateEnum ObjectStateEnd
        {
            get
            {
                return this.objectStateEndField;
            }
            set
            {
                this.objectStateEndField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ObjectProcessed
        {
            get
            {
                return this.objectProcessedField;
            }
            set
            {
                this.objectProcessedField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectIHUBId
        {
            get
            {
                return this.objectIHUBIdField;
            }
            set
            {
                this.objectIHUBIdField = value;
            }
        }
    }

    /// <summary>
    /// Adds nothing to ObjectAckBase. Its own contract name tells it apart from ObjectStateTxn, and
    /// it is the item type that ObjectAcknowledgements requires.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "ObjectAcknowledgement", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class ObjectAcknowledgement : ObjectAckBase
    {
    }
}
