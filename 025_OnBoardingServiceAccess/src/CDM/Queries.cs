/*
 * Declares request contracts for looking up records by kind. ProspectQuery and OrderQuery derive
 * from QueryBase and add no members. The other six stand alone and each wraps a single parameter
 * object. Each wrapper property only stores and returns that object, so a null parameter passes
 * through unchanged, for the serializer to omit or mark nil. Several queries share a parameter
 * type and differ on the wire only by their contract names.
 */
namespace OnBoardingServiceAccess.CDM
{
    /// <summary>
    /// Inherits all of its data from QueryBase. The distinct contract name is what identifies it as
    /// a prospect query, and OrderQuery below follows the same pattern.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "ProspectQuery", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class ProspectQuery : QueryBase
    {
    }

    [System.Runtime.Serialization.DataContractAttribute(Name = "OrderQuery", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class OrderQuery : QueryBase
    {
    }

    /// <summary>
    /// Does not derive from QueryBase, so it inherits none of QueryBase's members. It cannot be
    /// passed where a QueryBase is expected.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "MasterAccountQuery", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class MasterAccountQuery
    {
        private MerchantParameter merchantParameterField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public MerchantParameter MerchantParameter
        {
            get
            {
                return this.merchantParameterField;
            }
            set
            {
                this.merchantParameterField = value;
            }
        }
    }

    /// <summary>
    /// Uses the same MerchantParameter type as MasterAccountQuery. The same parameter object fits
    /// either query, and the class chosen decides which contract name is sent.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "MerchantQuery", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class MerchantQuery
    {
        private MerchantParameter merchantParameterField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public MerchantParameter MerchantParameter
        {
            get
            {
                return this.merchantParameterField;
            }
            set
            {
                this.merchantParameterField = value;
            }
        }
    }

    /// <summary>
    /// Same one-parameter shape, here carrying a FeeParameter. The parameter is null until
    /// assigned.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "FeeQuery", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class FeeQuery
    {
        private FeeParameter feeParameterField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public FeeParameter FeeParameter
        {
            get
            {
                return this.feeParameterField;
            }
            set
            {
                this.feeParameterField = value;
            }
        }
    }

    /// <summary>
    /// Same one-parameter shape, carrying a ChargebackParameter and standing outside the QueryBase
    /// hierarchy.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "ChargebackQuery", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class ChargebackQuery
    {
        private ChargebackParameter chargebackParameterField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ChargebackParameter ChargebackParameter
        {
            get
            {
                return this.chargebackParameterField;
            }
            set
            {
                this.chargebackParameterField = value;
            }
        }
    }

    /// <summary>
    /// TransactionParameter is shared with TransactionBatchQuery and MerchantTransactionQuery. One
    /// parameter instance can go into any of the three, and the query class picked decides the
    /// contract name.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "TransactionQuery", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class TransactionQuery
    {
        private TransactionParameter transactionParameterField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public TransactionParameter TransactionParameter
        {
            get
            {
                return this.transactionParameterField;
            }
            set
            {
                this.transactionParameterField = value;
            }
        }
    }

    /// <summary>
    /// Identical in shape to TransactionQuery and differs only by its contract name.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "TransactionBatchQuery", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class TransactionBatchQuery
    {
        private TransactionParameter transactionParameterField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public TransactionParameter TransactionParameter
        {
            get
            {
                return this.transactionParameterField;
            }
            set
            {
                this.transactionParameterField = value;
            }
        }
    }

    /// <summary>
    /// Also carries a TransactionParameter and differs from the two queries above only by its
    /// contract name.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "MerchantTransactionQuery", Namespace = "http://www.schemas.example/psd/cdm/v1")]
    public class MerchantTransactionQuery
    {
        private TransactionParameter transactionParameterField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public TransactionParameter TransactionParameter
        {
            get
            {
                return this.transactionParameterField;
            }
            set
            {
                this.transactionParameterField = value;
            }
        }
    }
}
