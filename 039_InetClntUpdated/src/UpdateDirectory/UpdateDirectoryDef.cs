/*
 * Defines two value types whose members all hold text: a transaction summary and a part header,
 * the latter filled and parsed as fixed-width fields by ZQFTransactionPart. Each type has a
 * constructor whose parameters default to empty strings and that writes every field through its
 * property. A parameterless new, as ZQFTransactionPart's constructor uses, does not run that
 * constructor and leaves every field null.
 */
using InetClntUpdated.UpdateDirectory;
using InetClntUpdated.Utils;

namespace InetClntUpdated.UpdateDirectory
{
    public static class UpdateDirectoryDef
    {
        /// <summary>
        /// Fourteen text fields, each set by the constructor from a parameter that defaults to the
        /// empty string; named arguments can set a subset, e.g. new
        /// SQFTransactionSummary(paramAppID: "3") leaves the other thirteen as empty strings.
        /// </summary>
        public struct SQFTransactionSummary
        {

            private System.String magicBytes;
            private System.String transSize;
            private System.String summarySize;
            private System.String summaryVersion;
            private System.String originID;
            private System.String numberOfParts;
            private System.String appID;
            private System.String subAppID;
            private System.String platformID;
            private System.String customerID;
            private System.String transError;
            private System.String appIDVersion;
            private System.String summaryDigest;
            private System.String partialDldOffset;

            public SQFTransactionSummary(System.String paramMagicBytes = "", System.String paramTransSize = "", System.String paramSummarySize = "", System.String paramSummaryVersion = "", System.String paramOriginID = "", System.String paramNumberOfParts = "", System.String paramAppID = "", System.String paramSubAppID = "", System.String paramPlatformID = "", System.String paramCustomerID = "", System.String paramTransError = "", System.String paramAppIDVersion = "", System.String paramSummaryDigest = "", System.String paramPartialDldOffset = "")
            {
                // Assigning default first makes the whole struct definitely assigned, which is
                // what lets the property setters below run inside a struct constructor under the
                // definite-assignment rule.
                this = default(SQFTransactionSummary);
                MagicBytes = paramMagicBytes;
                TransSize = paramTransSize;
                SummarySize = paramSummarySize;
                SummaryVersion = paramSummaryVersion;
                OriginID = paramOriginID;
                NumberOfParts = paramNumberOfParts;
                AppID = paramAppID;
                SubAppID = paramSubAppID;
                PlatformID = paramPlatformID;
                CustomerID = paramCustomerID;
                TransError = paramTransError;
                AppIDVersion = paramAppIDVersion;
                SummaryDigest = paramSummaryDigest;
                PartialDldOffset = paramPartialDldOffset;
            }

            /// <summary>
            /// Plain get/set over the fields; because this is a struct, changing a property on a
            /// copy, such as one returned by another property, leaves the original unchanged.
            /// </summary>
            public System.String MagicBytes { get => magicBytes; set => magicBytes = value; }
            public System.String TransSize { get => transSize; set => transSize = value; }
            public System.String SummarySize { get => summarySize; set => summarySize = value; }
            public System.String SummaryVersion { get => summaryVersion; set => summaryVersion = value; }
            public System.String OriginID { get => originID; set => originID = value; }
            public System.String NumberOfParts { get => numberOfParts; set => numberOfParts = value; }
            public System.String AppID { get => appID; set => appID = value; }
            public System.String SubAppID { get => subAppID; set => subAppID = value; }
            public System.String PlatformID { get => platformID; set => platformID = value; }
            public System.String CustomerID { get => customerID; set => customerID = value; }
            public System.String TransError { get => transError; set => transError = value; }
            public System.String AppIDVersion { get => appIDVersion; set => appIDVersion = value; }
            public System.String SummaryDigest { get => summaryDigest; set => summaryDigest = value; }
            public System.String PartialDldOffset { get => partialDldOffset; set => partialDldOffset = value; }


        }

        /// <summary>
        /// ReadPart reads these fields in declared order at widths 3, 8, 2, 2, 2, 10, 5 and 20,
        /// totalling 52 characters, which is the value FillHeader stores in HeaderChunkSize.
        /// </summary>
        public struct SQFPartHeader
        {


            private System.String headerChunkSize;
            private System.String dataChunkSize;
            private System.String headerVersion;
            private System.String serviceID;
            private System.String subServiceID;
            private System.String partID;
            private System.String error;
            private System.String moreError;

            public SQFPartHeader(System.String paramHeaderChunkSize = "", System.String paramDataChunkSize = "", System.String paramHeaderVersion = "", System.String paramServiceID = "", System.String paramSubServiceID = "", System.String paramPartID = "", System.String paramError = "", System.String paramMoreError = "")
            {
                // As in the summary constructor, default comes first so the setters can run;
                // omitted arguments become empty strings, whereas new SQFPartHeader() bypasses
                // this constructor and leaves nulls.
                this = default(SQFPartHeader);
                HeaderChunkSize = paramHeaderChunkSize;
                DataChunkSize = paramDataChunkSize;
                HeaderVersion = paramHeaderVersion;
                ServiceID = paramServiceID;
                SubServiceID = paramSubServiceID;
                PartID = paramPartID;
                Error = paramError;
                MoreError = paramMoreError;
            }
            /// <summary>
            /// Direct field accessors; ZQFTransactionPart changes these through its headerChunk
            /// field, because setting one through its HeaderChunk property would modify a temporary
            /// copy and does not compile.
            /// </summary>
            public System.String HeaderChunkSize { get => headerChunkSize; set => headerChunkSize = value; }
            public System.String DataChunkSize { get => dataChunkSize; set => dataChunkSize = value; }
            public System.String HeaderVersion { get => headerVersion; set => headerVersion = value; }
            public System.String ServiceID { get => serviceID; set => serviceID = value; }
            public System.String SubServiceID { get => subServiceID; set => subServiceID = value; }
            public System.String PartID { get => partID; set => partID = value; }
            public System.String Error { get => error; set => error = value; }
            public System.String MoreError { get => moreError; set => moreError = value; }

        }
    }
}
