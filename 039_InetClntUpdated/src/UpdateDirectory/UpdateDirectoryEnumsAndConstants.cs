using System;

#pragma warning disable IDE1006 // Naming Styles
namespace InetClntUpdated.UpdateDirectory
{
    public static class UpdateDirectoryEnumsAndConstants
    {
        /* Magic Bytes constants */
        public enum MagicByte
        {
            kStdTrans = 0,          /* This transaction is aQFICS std transaction */
            kGroupFile = 1,         /* This transaction is a ZGroupfile */
            kOther = 2              /* What follows the 3 bytes is not a */
                                    /* known transaction file type */
        };

        /* Origin ID constants */
        public enum OriginID
        {
            kAppWrap = 0,           /* Transaction originated from appwrapper */
            kCgi = 1                /* Transaction originated from CGI */
        };

        /* Service ID constants */
        public enum ServiceID
        {
            kDownloadServ = 0, /* Download Services */
            kSendServ = 1, /* Send Data Services */
            kStockQuoteServ = 2, /* Stock Quote Download Services */
            kUpdServ = 3 /* ICS Server Update Service */
        };

        /* Part Type */
        public enum TransPartType
        {
            kNoPart = 0, /* No part */
            kBaseType = 1, /* naked part, i.e., as a base class */
            kDownloadRequest = 2, /* Download request part */
            kDownloadReply = 3, /* Download reply part */
            kSendData = 4, /* Send data part */
            kStockQuoteReq = 5, /* Stock quote request part */
            kStockQuoteReply = 6, /* Stock quote reply part */
            kUpdRequest = 7, /* Update request part */
            kUpdReply = 8 /* Update reply part */
        };

         /* Sub-Service ID constants */
         public enum SubServiceID
        {
            kRequest = 0,
            kReply
        };

        /* Compression Method constants */
        public enum CompressionMethod
        {
            kNoCompression = 0,     /* No compression applied */
            kCXMethod = 1,            /* CX compression applied  NOT IMPLEMENTED*/
            kPKWareMethod = 2       /* PKWare compression applied */
        };

        /* Magic ids used to identify the different types of transaction files */
        public static string[] MagicByteStrings = { "QFN", "GF", "XX" };

        /* Transaction Summary definitions */
        public const int UndefinedAppIDVersion = 0;
        public const int NumOfSummaryVersions = 1;
        public const int NumOfHeaderChunkVersions = 1;
        public static string SummaryVersion = "04";
        public static string HeaderChunkVersion = "01";
        public const int UpdFillChar = 0x00;
        public const string OutsourcedFileURLPrefix = "FAE2DC21-9646-11d4-96CF-0050DABDA427";
        /// <summary>
        /// Must equal the length of OutsourcedFileURLPrefix, which is 36 characters.
        /// </summary>
        public const int OutsourcedFileURLPrefixLen = 36;

        public const int MaxSummaryLen = 32;
        public const int MagicBytesLen = 3;
        public const int TransSizeLen = 8;
        public const int SummarySizeLen = 3;
        public const int SummaryVerLen = 2;
        public const int OriginIDLen = 2;
        public const int NumberOfPartsLen = 3;
        public const int AppIDLen = 2;
        public const int SubAppIDLen = 2;
        public const int PlatformIDLen = 3;
        public const int CustomerIDLen = 32;
        public const int TransErrorLen = 5;
        public const int AppIDVersionLen = 5;
        public const int SummaryDigestLen = 32;
        public const int PartialDldOffsetLen = 8;

        /// <summary>
        /// Sum of the summary field lengths: 3+8+3+2+2+3+2+2+3+32+5+5+32+8 = 110.
        /// </summary>
        public const int SummarySize = 110;

        /* Common header definitions */

        public const int MaxHeaderLen = 20;
        public const int HeaderChunkSizeLen = 3;
        public const int DataChunkSizeLen = 8;
        public const int HeaderVersionLen = 2;
        public const int ServiceIDLen = 2;
        public const int SubServiceIDLen = 2;
        public const int PartIDLen = 10;
        public const int ErrorLen = 5;
        public const int MoreErrorLen = 20;
        /// <summary>
        /// Sum of the header field lengths: 3+8+2+2+2+10+5+20 = 52.
        /// </summary>
        public const int HeaderChunkSize = 52;


        /* Update Request definitions */

        public const int UpdDataHeaderSizeLenFormat = 3;
        public const int UpdRequestDataSizeLenFormat = 8;
        public const int UpdRequestNumOfFilesLenFormat = 5;
        public const string UpdRequestDataHeaderVersion = "02";

        // Update * Lengths

        public const int UpdRequestDataHeaderSizeLen = 3;
        public const int UpdRequestDataHeaderVersionLen = 2;
        public const int UpdRequestTypeLen = 20;
        public const int UpdRequestDataSizeLen = 8;
        public const int UpdRequestDataHintLen = 20;
        public const int UpdRequestNumOfFilesLen = 4;    
        
        /* Update Request and Reply dataheader sizes*/
        public const int UpdRequestDataHeaderSize = 57;

        public const int UpdRequestInitialStorageSize = 100;


        /* Update Reply definitions */
        public const string UpdReplyDataHeaderVersion = "01";
        public const int UpdBufferSize = 252;

        /* Update Reply Field Lengths */
        public const int UpdReplyDataHeaderSizeLen = 3;
        public const int UpdReplyDataHeaderVersionLen = 2;
        public const int UpdReplyTypeLen = 20;
        public const int UpdReplyStatusLen = 2;
        public const int UpdReplyFilenameLen = 25;
        public const int UpdReplyFilesizeLen = 8;
        public const int UpdReplyDigestLen = 32;
        public const int UpdReplyCompMethodLen = 2;
        public const int UpdReplySigOffsetLen = 8;
        public const int UpdReplySigSizeLen = 8;
        public const int UpdReplyExtraDataLen = 8;
        public const int UpdReplyOutsourcedFileURLLen = 152; /* used only with WinInet */

        /* Update Reply header size*/
        public const int UpdReplyDataHeaderSize = 118;
        public const int UpdReplyBufferSize = 2048;
        public const int UpdReplyTempFilenameLen = 25;
        public const int UpdReplyTempDirLen = 127;

        /* Common string */
        public const string kDATAEQUALSTR = "DATA=";

        // AUID : Auth Utility service ID

        public const int AUIDLen = 3;

        // AUVersionLen : version of the auth utility header
        public const int AUVersionLen = 2;

        public const int AUKeySizeLen = 10;
        public const int AUSigSizeLen = 10;

        public const string AUClientID = "AUC";
        public const string AUSvrID = "AUS";

        public const string AUSver = "01";

        /* Constants and Enums */

        public const int UpdFilenameLen = 25;
        public const int UpdDigestLen = 32;
    }
}
