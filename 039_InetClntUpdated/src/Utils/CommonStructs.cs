/*
 * Declares value types passed between update steps: ids for a data header, a file name with its
 * digest, per-file reply information, a download list, a text buffer with a size, and server key
 * and signature sizes as text. Being structs, they are copied on assignment, except that copies of
 * SQFUpdDownload share the same list object.
 */
using System.Collections.Generic;
using static InetClntUpdated.Utils.CommonEnumAndConstants;

namespace InetClntUpdated.Utils
{
    public static class CommonStructs
    {
        /// <summary>
        /// AppIDVersion is an int here, while the summary struct in UpdateDirectoryDef keeps its
        /// AppIDVersion as text.
        /// </summary>
        public struct SQFDataHeader
        {
            private InetClntUpdated.Utils.CommonEnumAndConstants.QFAppID appID;
            private InetClntUpdated.Utils.CommonEnumAndConstants.QFSubAppID subAppID;
            private InetClntUpdated.Utils.CommonEnumAndConstants.QFPlatformID platformID;
            private string customerID;
            private int appIDVersion;

            public QFAppID AppID { get => appID; set => appID = value; }
            public QFSubAppID SubAppID { get => subAppID; set => subAppID = value; }
            public QFPlatformID PlatformID { get => platformID; set => platformID = value; }
            public string CustomerID { get => customerID; set => customerID = value; }
            public int AppIDVersion { get => appIDVersion; set => appIDVersion = value; }
        }

        public struct SQFUpdFileDig
        {
            private string fileName;
            private string fileDigest;

            public string FileName { get => fileName; set => fileName = value; }
            public string FileDigest { get => fileDigest; set => fileDigest = value; }
        }

        /// <summary>
        /// UpdFileDig is a nested struct, so change it by assigning a whole SQFUpdFileDig; an unset
        /// Status holds 0, which no updReplyStatus member uses.
        /// </summary>
        public struct SQFUpdInfo
        {
            private QFError error;
            private string moreError;
            private InetClntUpdated.Utils.CommonEnumAndConstants.updReplyStatus status;
            private InetClntUpdated.Utils.CommonStructs.SQFUpdFileDig updFileDig;
            private string tempFileName;
            private QFError auError;
            private string signature;
            private int signatureLen;
            private string type;

            public QFError Error { get => error; set => error = value; }
            public string MoreError { get => moreError; set => moreError = value; }
            public updReplyStatus Status { get => status; set => status = value; }
            public SQFUpdFileDig UpdFileDig { get => updFileDig; set => updFileDig = value; }
            public string TempFileName { get => tempFileName; set => tempFileName = value; }
            public QFError AuError { get => auError; set => auError = value; }
            public string Signature { get => signature; set => signature = value; }
            public int SignatureLen { get => signatureLen; set => signatureLen = value; }
            public string Type { get => type; set => type = value; }
        }

        /// <summary>
        /// UpdInfoSize is kept separately from SqfUpdInfo.Count, and the list starts null in a
        /// default instance. Elements are structs, so list[i].Error = x does not compile; copy the
        /// element, change it and store it back.
        /// </summary>
        public struct SQFUpdDownload
        {
            private int updInfoSize;
            private List<SQFUpdInfo> sqfUpdInfo;
            public int UpdInfoSize { get => updInfoSize; set => updInfoSize = value; }
            public List<SQFUpdInfo> SqfUpdInfo { get => sqfUpdInfo; set => sqfUpdInfo = value; }

        }

        public struct ICItem
        {
            /// <summary>
            /// Sets both auto-properties; a default ICItem instead has a null Buf and Size 0.
            /// </summary>
            public ICItem(string buffer, int parameterSize)
            {
                Buf = buffer;
                Size = parameterSize;
            }


            public string Buf { get;set;}

            public int Size { get;set; }
        }

        public struct AUSvrInfo
        {
            /// <summary>
            /// All three values, sizes included, are stored as strings.
            /// </summary>
            private string fID;
            private string fKeySize;
            private string fSigSize;

            public string ID { get => fID; set => fID = value; }
            public string KeySize { get => fKeySize; set => fKeySize = value; }
            public string SigSize { get => fSigSize; set => fSigSize = value; }

        }
    }
}
