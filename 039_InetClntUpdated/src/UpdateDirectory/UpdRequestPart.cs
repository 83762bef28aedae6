/*
 * Holds one update request part: a type, an optional data string with its hint, and a list of file
 * name and digest pairs. It serialises these after the common part header that the base class
 * writes. Callers reset the file list with StartAddFile, add entries with AddFileDigest,
 * optionally call SetData, and then have WritePart append everything as fixed-width text. Integer
 * properties clamp negative values to 0.
 */
using InetClntUpdated.Utils;
using System;
using System.Collections.Generic;
using static InetClntUpdated.UpdateDirectory.UpdateDirectoryEnumsAndConstants;

#pragma warning disable IDE1006 // Naming Styles
namespace InetClntUpdated.UpdateDirectory
{
    public class UpdRequestPart : ZQFTransactionPart
    {
        private int dataHeaderSize;
        private string dataHeaderVersion;
        private string type;
        private int dataSize;
        private string dataHint;
        private int numOfFiles;
        private int storageSize;
        private List<CommonStructs.SQFUpdFileDig> updFileDig;
        private string data;

        public UpdRequestPart() : base()
        {
            Initialize();
        }

        public void Initialize()
        {
            // The 57 in UpdRequestDataHeaderSize equals the widths WritePart emits before the file
            // list: 3 + 2 + 20 + 8 + 20 + 4.
            DataHeaderSize = UpdRequestDataHeaderSize;
            DataHeaderVersion = UpdRequestDataHeaderVersion;
            DataSize = 0;
            NumOfFiles = 0;
            StorageSize = 0;
            DataHint = "";
            Type = "";
            Data = "";
            UpdFileDig = new List<CommonStructs.SQFUpdFileDig>();
        }

        /// <summary>
        /// Rejects a zero size or a null hint or data. The size is stored as given and is not
        /// checked against the length of data.
        /// </summary>
        public CommonEnumAndConstants.QFError SetData(int size, string hint, string data)
        {
            if (size == 0 || hint == null || data == null)
            {
                return CommonEnumAndConstants.QFError.InvalidParameter;
            }

            DataSize = size;
            DataHint = hint;
            Data = data;
            return CommonEnumAndConstants.QFError.ICNoError;

        }

        /// <summary>
        /// Clears any digests from earlier calls, so it must come before AddFileDigest. The count
        /// and the list start empty together.
        /// </summary>
        public CommonEnumAndConstants.QFError StartAddFile()
        {
            NumOfFiles = 0;
            StorageSize = UpdRequestInitialStorageSize;
            UpdFileDig = new List<CommonStructs.SQFUpdFileDig>();
            return CommonEnumAndConstants.QFError.ICNoError;
        }

        public CommonEnumAndConstants.QFError AddFileDigest(string file, string digest)
        {
            if (string.IsNullOrEmpty(file) || string.IsNullOrEmpty(digest))
            {
                return CommonEnumAndConstants.QFError.InvalidParameter;
            }

            CommonStructs.SQFUpdFileDig temp = new CommonStructs.SQFUpdFileDig();
            temp.FileName = file;
            temp.FileDigest = digest;
            // Inserting at NumOfFiles keeps the list in call order. This relies on NumOfFiles
            // matching the list's count, which holds as long as only StartAddFile and
            // AddFileDigest change them.
            UpdFileDig.Insert(NumOfFiles, temp);
            NumOfFiles++;
            return CommonEnumAndConstants.QFError.ICNoError;
        }

        public int GetDataSize()
        {
            return DataSize;
        }

        public int GetDataHeaderSize()
        {
            return DataHeaderSize;
        }

        /// <summary>
        /// Appends the data header fields after the base header, then 57 characters for each file:
        /// 25 for the name and 32 for the digest. Any exception gives ICError, and theStream may
        /// already have been extended by then.
        /// </summary>
        public override CommonEnumAndConstants.QFError WritePart(ref string theStream)
        {
            try
            {
                base.WritePart(ref theStream);

                theStream += ConvertNumber(DataHeaderSize, UpdRequestDataHeaderSizeLen);

                // The version is appended without padding, so it must already be two characters
                // long; Initialize sets it to "02".
                theStream += DataHeaderVersion;
                theStream += CopyAndPadRight(Type, UpdRequestTypeLen);
                theStream += ConvertNumber(DataSize, UpdRequestDataSizeLen);
                theStream += CopyAndPad(DataHint, UpdRequestDataHintLen);
                theStream += ConvertNumber(NumOfFiles, UpdRequestNumOfFilesLen);

                foreach (CommonStructs.SQFUpdFileDig digest in UpdFileDig)
                {
                    theStream += CopyAndPadRight(digest.FileName, UpdFilenameLen);
                    theStream += CopyAndPadRight(digest.FileDigest, UpdDigestLen);
                }
            }
            catch (Exception) { return CommonEnumAndConstants.QFError.ICError; }
            return CommonEnumAndConstants.QFError.ICNoError;
        }
        #region Properties
        public int DataHeaderSize
        {
            get { return dataHeaderSize; }
            set
            {
                if (value < 0)
                {
                    dataHeaderSize = 0;
                    return;
                }
                dataHeaderSize = value;
            }
        }

        public string DataHeaderVersion
        {
            get { return dataHeaderVersion; }
            set { dataHeaderVersion = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        public int DataSize
        {
            get { return dataSize; }
            set {
                if (value < 0)
                {
                    dataSize = 0;
                    return;
                }
                dataSize = value;
            }
        }

        public string DataHint
        {
            get { return dataHint; }
            set { dataHint = value; }
        }

        public int NumOfFiles
        {
            get { return numOfFiles; }
            set
            {
                if (value < 0)
                {
                    numOfFiles = 0;
                    return;
                }
                numOfFiles = value;
            }
        }

        public int StorageSize
        {
            get { return storageSize; }
            set {
                if (value < 0)
                {
                    storageSize = 0;
                    return;
                }
                storageSize = value;
            }
        }

        public List<CommonStructs.SQFUpdFileDig> UpdFileDig
        {
            get { return updFileDig; }
            set { updFileDig = value; }
        }

        public string Data
        {
            get { return data; }
            set { data = value; }
        }

        #endregion Properties

    }
}
