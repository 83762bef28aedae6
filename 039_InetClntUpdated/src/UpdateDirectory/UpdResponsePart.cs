// ================================================================
// UpdResponsePart
//
// DESCRIPTION:
//	 Define the UpdateLauncher Response part of the transaction.
//
// DOCUMENTS:
//	Update Directory Design Specification for rev-1.0a and later
// ================================================================
using System;
using System.IO;
using InetClntUpdated.Utils;

namespace InetClntUpdated.UpdateDirectory
{
    //-----------------------------------------------------------------------------
    // Defining UpdResponsePart.  Definition of the Update Response Part of the 
    // transaction .
    //-----------------------------------------------------------------------------
    //@{
    public class UpdResponsePart : ZQFTransactionPart
    {
        #region MemberVariables

        //*protected:*//
        //@{
        /// <summary>
        /// Binary data header size, 3 bytes
        /// </summary>
        private int dataHeaderSize;

        /// <summary>
        /// Binary data header version, 2 bytes
        /// </summary>
        private string dataHeaderVersion;

        /// <summary>
        /// update response type, 20 bytes
        /// </summary>
        private string type;

        /// <summary>
        /// request status, 2 bytes
        /// </summary>
        private string status;

        /// <summary>
        /// component filename, 25 bytes
        /// </summary>
        private string filename;

        /// <summary>
        /// component file size in bytes, 8 bytes
        /// </summary>
        private int filesize;

        /// <summary>
        /// component filename digest, MD5 hash, 32 bytes
        /// </summary>
        private string digest;

        /// <summary>
        /// compression method, 2 bytes
        /// </summary>
        private string compMethod;

        /// <summary>
        /// URL if file is outsourced, 143 bytes
        /// </summary>
        private string outsourcedFileURL;

        /// <summary>
        /// signature offset from data start, 8 bytes
        /// </summary>
        private int sigOffset;

        /// <summary>
        /// signature size in bytes, 8 bytes
        /// </summary>
        private int sigSize;

        /// <summary>
        /// Extra data size in bytes
        /// </summary>
        private int extraDataSize;

        /// <summary>
        ///extra data up to 1024 - total data size based on version, 1024 bytes
        /// </summary>
        private string extraData;

        /// <summary>
        /// Name of file return from SIF, no extension
        /// </summary>
        private string tempFilename;

        /// <summary>
        /// Directory where file from SIF resides
        /// </summary>
        private string tempDir;

        /// <summary>
        /// True if the file location is outsourced, ie BLOB / BITS
        /// </summary>
        private bool isOutsourcedFile;

        #endregion MemberVariables

        #region MemberVariables
        /// <summary>
        /// Binary data header size, 3 bytes
        /// </summary>
        public int DataHeaderSize
        {
            get { return dataHeaderSize; }
            // Negative values are clamped to 0, so this field never holds a negative size after
            // any assignment, including the parsed header value.
            set { if (value < 0)
                    dataHeaderSize = 0;
                else
                dataHeaderSize = value; }
        }
        /// <summary>
        /// Binary data header version, 2 bytes
        /// </summary>
        public string DataHeaderVersion
        {
            get { return dataHeaderVersion; }
            set { dataHeaderVersion = value; }
        }

        /// <summary>
        /// update response type, 20 bytes
        /// </summary>
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// request status, 2 bytes
        /// </summary>
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// component filename, 25 bytes
        /// </summary>
        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }

        /// <summary>
        /// component file size in bytes, 8 bytes
        /// </summary>
        public int Filesize
        {
            get { return filesize; }
            set { if (value < 0)
                    filesize = 0;
                else
                    filesize = value; }
        }

        /// <summary>
        /// component filename digest (MD5 hash), 32 bytes
        /// </summary>
        public string Digest
        {
            get { return digest; }
            set { digest = value; }
        }

        /// <summary>
        /// compression method, 2 bytes
        /// </summary>
        public string CompMethod
        {
            get { return compMethod; }
            set { compMethod = value; }
        }

        /// <summary>
        /// URL if file is outsourced, 143 bytes
        /// </summary>
        public string OutsourcedFileURL
        {
            get { return outsourcedFileURL; }
            set { outsourcedFileURL = value; }
        }

        /// <summary>
        /// signature offset from data start, 8 bytes
        /// </summary>
        public int SigOffset
        {
            get { return sigOffset; }
            set { if (value < 0)
                    sigOffset = 0;
                else
                    sigOffset = value; }
        }

        /// <summary>
        /// signature size in bytes, 8 bytes
        /// </summary>
        public int SigSize
        {
            get { return sigSize; }
            set { if (value < 0)
                    sigSize = 0;
                else
                    sigSize = value; }
        }

        /// <summary>
        /// Extra data size in bytes
        /// </summary>
        public int ExtraDataSize
        {
            get { return extraDataSize; }
            set { if (value < 0)
                    extraDataSize = 0;
                else
                    extraDataSize = value; }
        }

        /// <summary>
        ///extra data up to 1024 - total data size based on version, 1024 bytes
        /// </summary>
        public string ExtraData
        {
            get { return extraData; }
            set { extraData = value; }
        }

        /// <summary>
        /// Name of file return from SIF, no extension
        /// </summary>
        public string TempFilename
        {
            get { return tempFilename; }
            set { tempFilename = value; }
        }

        /// <summary>
        /// Directory where file from SIF resides
        /// </summary>
        public string TempDir
        {
            get { return tempDir; }
            set { tempDir = value; }
        }

        /// <summary>
        /// True if the file location is outsourced, ie BLOB / BITS
        /// </summary>
        public bool IsOutsourcedFile
        {
            get { return isOutsourcedFile; }
            set { isOutsourcedFile = value; }
        }


        #endregion

        #region MemberFuctions

        /// <summary>
        /// Default constructor - sets up the structure of the UpdResponsePart 
        /// </summary>
        public UpdResponsePart()
        {
            // Every field starts with a defined value. The string fields start as empty strings,
            // not null.
            Initialize();
        }

        /// <summary>
        /// Initializes all member variables. 
        /// </summary>
        public void Initialize()
        {
            // Resets the part for reuse. TempDir and TempFilename are cleared too, so they must be
            // set again before the next ReadPart.
            DataHeaderSize = 118;
            DataHeaderVersion = "01";
            Filesize = 0;
            SigOffset = 0;
            SigSize = 0;
            ExtraDataSize = 0;
            
            DataHeaderVersion = "";
            Type = "";
            Status = "";
            Filename = "";
            Digest = "";
            CompMethod = "";
            OutsourcedFileURL = "";
            ExtraData = "";

            TempFilename = "";
            TempDir = "";
        }

        /// <summary>
        /// reads the part data from a stream
        /// </summary>
        /// <param name="file">input stream file descriptor</param>
        /// <returns>QFError code</returns>
        public override CommonEnumAndConstants.QFError ReadPart(FileStream file)
        {
            // Payload bytes are copied in blocks of at most this many bytes.
            const int fileReadBufSize = 2048;
            // This marker is compared against the first bytes of each payload block to detect an
            // outsourced file.
            const string quickFixSiteMarker = "FAE2DC21-9646-11d4-96CF-0050DABDA427";

            CommonEnumAndConstants.QFError dotError = CommonEnumAndConstants.QFError.ICNoError;

            int n = 0;
            int bufSize = 0;
            int lenRead = 0;
            int totalRead = 0;
            string theFieldOut = "";
            byte[] buf = new byte[fileReadBufSize];
            
            try
            {
                // The header fields are read in this exact order, each from the current stream
                // position: 3+2+20+2+25+8+32+2+8+8+8 = 118 bytes, which matches the default
                // DataHeaderSize. Any early read error returns at once and leaves the later fields
                // at their previous values.
                dotError = CommonMethods.ReadFileData(file, totalRead, 3, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                // Numeric fields go through the clamping setters, so a negative parse result ends
                // up as 0.
                DataHeaderSize = CommonMethods.ConvertStringToInt(theFieldOut);

                dotError = CommonMethods.ReadFileData(file, totalRead, 2, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                // DataHeaderVersion and CompMethod are kept exactly as read. The text fields below
                // have their padding stripped.
                DataHeaderVersion = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, totalRead, 20, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                Type = StripPadding(theFieldOut);

                dotError = CommonMethods.ReadFileData(file, totalRead, 2, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                Status = StripPadding(theFieldOut);

                dotError = CommonMethods.ReadFileData(file, totalRead, 25, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                Filename = StripPadding(theFieldOut);

                dotError = CommonMethods.ReadFileData(file, totalRead, 8, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                Filesize = CommonMethods.ConvertStringToInt(theFieldOut);

                dotError = CommonMethods.ReadFileData(file, totalRead, 32, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                Digest = StripPadding(theFieldOut);

                dotError = CommonMethods.ReadFileData(file, totalRead, 2, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                CompMethod = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, totalRead, 8, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                SigOffset = CommonMethods.ConvertStringToInt(theFieldOut);

                dotError = CommonMethods.ReadFileData(file, totalRead, 8, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                SigSize = CommonMethods.ConvertStringToInt(theFieldOut);

                dotError = CommonMethods.ReadFileData(file, totalRead, 8, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                ExtraDataSize = CommonMethods.ConvertStringToInt(theFieldOut);

                // FileMode.Open requires the target file to already exist; otherwise this lands in
                // the FileNotFoundException handler as ICFileNotFound. Writing starts at offset 0
                // of that file.
                FileStream writeFile = File.Open(TempDir + "\\" + TempFilename, FileMode.Open, FileAccess.Write);

                n = 0;
                // Only the file bytes are copied, and the trailing signature stays in the input
                // stream. For example, Filesize 5000 and SigSize 256 copy 4744 bytes. If SigSize
                // is at least Filesize, nothing is copied.
                long updatefileSize = this.Filesize - SigSize;

                // Read all the 'file' bytes EXCLUDING any attached signature
                while (dotError == CommonEnumAndConstants.QFError.ICNoError && n < updatefileSize)
                {
                    // The last block is shortened to the remaining byte count. For example, 4744
                    // bytes are read as 2048, 2048 and 648.
                    if (updatefileSize - n < fileReadBufSize)
                    {
                        bufSize = (int)(updatefileSize-n);
                    }
                    else
                    {
                        bufSize = fileReadBufSize;
                    }

                    // Read the next block of bytes
                    lenRead = file.Read(buf, 0, (int)bufSize);
                    // A short read ends the copy with QFFileReadErr. The output file is still
                    // closed below, and whatever was already written stays in it.
                    if (lenRead != bufSize)
                    {
                        dotError = CommonEnumAndConstants.QFError.QFFileReadErr;
                        break;
                    }
                    else
                    {
                        // check to see if this is an outsourced blob marker
                        if (String.Compare(CommonMethods.BytesToString(buf, quickFixSiteMarker.Length),
                                           quickFixSiteMarker) == 0)
                        {
                            byte[] localBuf = new byte[lenRead - quickFixSiteMarker.Length];
                            Array.ConstrainedCopy(buf, quickFixSiteMarker.Length, localBuf, 0, localBuf.Length);
                            OutsourcedFileURL = CommonMethods.BytesToString(localBuf, localBuf.Length);
                            writeFile.Write(localBuf, 0, localBuf.Length);
                        }
                        else
                        {
                            OutsourcedFileURL = "";
                            writeFile.Write(buf, 0, lenRead);
                        }

                        // The count advances by bytes read from the input, not bytes written, so
                        // marker bytes still count toward updatefileSize.
                        n = n + lenRead;
                    }
                }

                // Flush and close file
                writeFile.Close();
            }
            catch (FileNotFoundException)
            {
                return CommonEnumAndConstants.QFError.ICFileNotFound;
            }
            catch (IOException)
            {
                return CommonEnumAndConstants.QFError.ICFileIOError;
            }
            catch (Exception)
            {
                return CommonEnumAndConstants.QFError.ICError;
            }
            finally
            {
                buf = null;
            }

            // ICNoError when the whole payload was copied, QFFileReadErr after a short read.
            return dotError;
        }

        /// <summary>
        /// verifies and extracts the file signature from stream
        /// </summary>
        /// <param name="file">input stream file descriptor</param>
        /// <param name="pathAndName">input path and name of update file written on client end</param>
        /// <param name="signature">result signature if extracted correctly</param>
        /// <param name="sigSize">result size of the signature</param>
        /// <returns>QFError code</returns>
        public CommonEnumAndConstants.QFError VerifyAndExtractSignature(FileStream file, string pathAndName, ref String signature, ref int sigSize)
        {
            // The result stays AuthenticationError unless SigSize is 0, in which case it is
            // NoSignature. Call this right after ReadPart, while the stream sits at the start of
            // the signature.
            CommonEnumAndConstants.QFError dotError = CommonEnumAndConstants.QFError.AuthenticationError;

            try
            {

                // Extract the signature
                if(SigSize == 0)
                {
                    // no sig file attached, skip to next part
                    dotError = CommonEnumAndConstants.QFError.NoSignature;
                }
                // Moves past the signature bytes so the next part is read from the right place.
                // With SigSize 0 this does not move the stream.
                file.Seek (SigSize, SeekOrigin.Current);
            }
            catch (IOException)
            {
                return CommonEnumAndConstants.QFError.ICFileIOError;
            }
            catch (Exception)
            {
                return CommonEnumAndConstants.QFError.ICError;
            }

            return dotError;
        }

        /// <summary>
        /// get the is file outsourced flag
        /// </summary>
        /// <returns>The is File Outsourced flag</returns>
        public bool GetIsFileOutsourced()
        {
            // This is derived only from the URL taken from a marker block. It does not read the
            // IsOutsourcedFile property.
            return (OutsourcedFileURL.Length > 0);
        }

        public CommonEnumAndConstants.updReplyStatus GetStatus()
        {
            // The character code of the first Status character is cast to the enum. An empty
            // Status, as left by Initialize, throws IndexOutOfRangeException here.
            return (CommonEnumAndConstants.updReplyStatus)Status[0]; 
        }

        #endregion
        //@}
    }
    //@}
}
