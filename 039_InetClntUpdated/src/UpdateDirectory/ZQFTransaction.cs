// ================================================================
// ZQFTransaction
//
//  DESCRIPTION:
//		This is a MICROSOFT C#.NET transaction object that supports both encoding
//		of application updates requests and decoding of responses. 
//		In addition it supports the following iA related transaction chores:
//			validate SvrInfo ( decode the digital signature of the transaction )
//			encode "prevMD5" - used by previously sent transactions.
//
//	DOCUMENTS:
//	Update Directory Design Specification for rev-1.0a and later
// ================================================================
using System;
using System.Collections.Generic;
using System.IO;
using InetClntUpdated.Utils;



namespace InetClntUpdated.UpdateDirectory
{
    //-----------------------------------------------------------------------------
    // Defining ZQFTransaction. The ZQFTransaction is the object used to maintain the
    // transaction information.
    //-----------------------------------------------------------------------------
    //@{
    public class ZQFTransaction 
    {

        #region MemberVariables
        /// <summary>
        /// Structure - SQFTransaction (per the ZQFTransaction.h header file)
        /// </summary>
        private UpdateDirectoryDef.SQFTransactionSummary summary;
        /// <summary>
        /// Number of parts in the transaction
        /// </summary>
        private int numberOfParts;
        /// <summary>
        /// Transaction Part List - a list of ZQFTransactionPart
        /// </summary>
        private List<SQFTransPartNode> transPartList;
        /// <summary>
        /// Track current location in the transaction
        /// </summary>
        private int streamPosition;


        #endregion


        /// <summary>
        /// Constructor - initializes the structure and the variables
        /// </summary>
        public ZQFTransaction()
        {
            // A fresh transaction has no parts. GetTransactionSize and GetNumberOfParts therefore
            // fall back to the summary strings until a part is added.
            TransPartList = new List<SQFTransPartNode>();
            Summary = new UpdateDirectoryDef.SQFTransactionSummary();
            NumberOfParts = 0;
            
            // start at the beginning.
            StreamPosition = 0;
        }

        /// <summary>
        /// Runtime: Fills out the Summary header information. Called by QF Installer.
        /// Call this method to populate all header information.
        /// </summary>
        /// <param name="appID">QF Installer AppID</param>
        /// <param name="subAppID">QF Installer subAppID</param>
        /// <param name="platformID">Platform used in the request</param>
        /// <param name="customerID">Customer ID used in request</param>
        /// <param name="appIDVersion">App Version</param>
        /// <param name="summaryDigest">Digest of the summary</param>
        /// <param name="partialDldOffset">byte position in BLOB download to begin, default to 0 if new request</param>
        /// <param name="transError">Result of any error that occured at the iClient.</param>
        /// <param name="originID">Initiator of the transaction</param>
        /// <param name="magicBytes">header pattern</param>
        /// 
        public void FillSummary(CommonEnumAndConstants.QFAppID appID,
                                CommonEnumAndConstants.QFSubAppID subAppID,
                                CommonEnumAndConstants.QFPlatformID platformID,
                                String customerID,
                                Int32 appIDVersion,
                                String summaryDigest = "",
                                Int32 partialDldOffset = 0,
                                CommonEnumAndConstants.QFError transError = CommonEnumAndConstants.QFError.ICNoError,
                                UpdateDirectoryEnumsAndConstants.OriginID originID = UpdateDirectoryEnumsAndConstants.OriginID.kAppWrap,
                                UpdateDirectoryEnumsAndConstants.MagicByte magicBytes = UpdateDirectoryEnumsAndConstants.MagicByte.kStdTrans)
        {
            // The summary is 110 characters: 3+8+3+2+2+3+2+2+3+32+5+5+32+8, in the order
            // WriteTransaction emits them. TransSize starts at that summary length until
            // CompleteSummaryHeader adds the parts.
            summary.TransSize = ZQFTransactionPart.ConvertNumber(110, 8);
            summary.SummarySize = ZQFTransactionPart.ConvertNumber(110, 3);
            summary.SummaryVersion = UpdateDirectoryEnumsAndConstants.SummaryVersion;
            summary.AppID = ZQFTransactionPart.ConvertNumber((Int32)appID, 2);
            summary.SubAppID = ZQFTransactionPart.ConvertNumber((Int32)subAppID, 2);
            summary.PlatformID = ZQFTransactionPart.ConvertNumber((Int32)platformID, 3);
            summary.CustomerID = customerID;
            summary.AppIDVersion = ZQFTransactionPart.ConvertNumber(appIDVersion, 5);
            summary.SummaryDigest = summaryDigest;
            summary.PartialDldOffset = ZQFTransactionPart.ConvertNumber(partialDldOffset, 8);
            summary.TransError = ZQFTransactionPart.ConvertNumber((Int32)transError, 5);
            summary.OriginID = ZQFTransactionPart.ConvertNumber((Int32)originID, 2);
            // The enum value is used as an index, so it must lie inside MagicByteStrings.
            summary.MagicBytes = UpdateDirectoryEnumsAndConstants.MagicByteStrings[(int)magicBytes];
        }

        /// <summary>
        /// Add a Transaction Part to the transaction. 
        /// For example, an UpdateRequestPart, SvrInfoPart, or UpdateResponsePart.
        /// </summary>
        /// <param name="partToAdd">The transaction part to append</param>
        /// <param name="error">Return value of potential encoding/transaction error</param>
        /// <returns>Transaction Part for success, NULL otherwise</returns>
        public ZQFTransactionPart AddPart(ZQFTransactionPart partToAdd, ref CommonEnumAndConstants.QFError error)
        {
            // The part gets its AppID, SubAppID, PlatformID and CustomerID from the summary, so
            // FillSummary or ReadSummary should run before parts are added.
            error = CommonEnumAndConstants.QFError.ICNoError;
            SQFTransPartNode node = new SQFTransPartNode();
            node.Part = new ZQFTransactionPart();

            try
            {
                if (!node.Equals(null))
                {
                    partToAdd.PassTransactionInfo(GetAppID(), GetSubAppID(), GetPlatformID(), Summary.CustomerID);
                    node.Part = partToAdd;

                    node.OffSet = 0;
                    // SQFTransPartNode is a struct, so the list stores a copy. Clearing Part in
                    // the finally block below only affects this local copy, not the stored node.
                    TransPartList.Add(node);
                    NumberOfParts++;
                }
                else
                {
                    error = CommonEnumAndConstants.QFError.ICNoMemory;
                }

            }
            catch (Exception)
            {
                error = CommonEnumAndConstants.QFError.ICError;
            }
            finally
            {
                node.Part = null;
            }

            // partToAdd is returned in every case, even after an exception, so callers must check
            // error rather than the return value.
            return partToAdd;
        }

        /// <summary>
        /// reads and returns the AppID as a number
        /// </summary>
        /// <returns>appID enum (QFAppID)</returns>
        public CommonEnumAndConstants.QFAppID GetAppID()
        {
            CommonEnumAndConstants.QFAppID retVal;
            int quickValue = 0;

            // A negative parse result falls back to QFFenriVex. Any non-negative value is cast
            // unchecked, even one with no named enum member.
            quickValue = CommonMethods.ConvertStringToInt(Summary.AppID);
            if (quickValue >= 0)
            {
                retVal = (CommonEnumAndConstants.QFAppID)quickValue;
            }
            else
            {
                retVal = CommonEnumAndConstants.QFAppID.QFFenriVex;
            }

            return retVal;
        }

        /// <summary>
        /// reads and returns the SubAppID as a number
        /// </summary>
        /// <returns>subAppID as a QFSubappID</returns>
        public CommonEnumAndConstants.QFSubAppID GetSubAppID()
        {
            int quickValue = 0;
            CommonEnumAndConstants.QFSubAppID retVal;

            // Same rule as GetAppID: negative falls back to QFFenriVexVersion1, anything else is
            // cast as is.
            quickValue = CommonMethods.ConvertStringToInt(Summary.SubAppID);
            if (quickValue < 0)
            {
                retVal = CommonEnumAndConstants.QFSubAppID.QFFenriVexVersion1;
            }
            else
            {
                retVal = (CommonEnumAndConstants.QFSubAppID)quickValue;
            }

            return retVal;
        }

        /// <summary>
        /// reads and returns the PlatformID as a number
        /// </summary>
        /// <returns>QFPlatformID</returns>
        public CommonEnumAndConstants.QFPlatformID GetPlatformID()
        {
            int quickValue = 0;
            CommonEnumAndConstants.QFPlatformID retVal;
            
            // Negative falls back to QFWin32, anything else is cast as is.
            quickValue = CommonMethods.ConvertStringToInt(Summary.PlatformID);
            if (quickValue < 0)
            {
                retVal = CommonEnumAndConstants.QFPlatformID.QFWin32;
            }
            else
            {
                retVal = (CommonEnumAndConstants.QFPlatformID)quickValue;
            }

            return retVal;
        }

        /// <summary>
        ///  reads and returns the partial download position
        /// </summary>
        /// <returns>byte position in BLOB download to begin</returns>
        public int GetPartialDldOffset()
        {
            return CommonMethods.ConvertStringToInt(Summary.PartialDldOffset);
        }

        /// <summary>
        /// returns the total transaction size
        /// </summary>
        /// <param name="transSize">result of transaction size in bytes (depends on appVersion)</param>
        /// <returns>QFError code</returns>
        public CommonEnumAndConstants.QFError GetTransactionSize(ref int transSize)
        {
            // With parts present, the size is 110 plus each part's size. For example, parts of 118
            // and 200 give 428. Without parts, TransSize from the summary is used. If that string
            // is empty, transSize keeps the caller's value, and a non-numeric string ends as
            // ICError.
            CommonEnumAndConstants.QFError retError = CommonEnumAndConstants.QFError.ICNoError;
            List<SQFTransPartNode> l = TransPartList;

            try
            {
                // use numberOfParts in case this is a fake transaction
                // created via tran file parsing
                if (NumberOfParts > 0)
                {
                    transSize = 110;

                    // Found transaction part field
                    foreach (SQFTransPartNode node in l)
                    {
                        transSize += node.Part.GetPartSize();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Summary.TransSize))
                    {
                        transSize = (int)System.Convert.ToInt32(Summary.TransSize);
                    }
                }
            }
            catch (Exception)
            {
                return CommonEnumAndConstants.QFError.ICError;
            }


            return retError;
        }

        /// <summary>
        /// Get the number of parts in this transaction
        /// </summary>
        /// <returns>number of parts</returns>
        public int GetNumberOfParts()
        {
            int returnNumberOfParts = 0;

            // not normally use, but used in wrapper instance
            // where parts are merged with ZQF tran file
            if (NumberOfParts > 0)
            {
                returnNumberOfParts = NumberOfParts;
            }
            else
            {
                // Used when no parts were added, as for a transaction parsed from a file. Negative
                // results are reported as 0.
                returnNumberOfParts = CommonMethods.ConvertStringToInt(Summary.NumberOfParts);
                if (returnNumberOfParts < 0)
                    returnNumberOfParts = 0;
            }

            return returnNumberOfParts;
        }

        /// <summary>
        /// Processes the SvrInfo part
        ///  DOCUMENTS:
        ///	Update Directory Design Specification for rev-1.0a and later
        /// </summary>
        /// <param name="file">input stream file descriptor</param>
        /// <returns>QFError code</returns>
        public CommonEnumAndConstants.QFError ProcessSvrInfo(FileStream file)
        {
            // The SvrInfo header is 3+10+10 = 23 bytes: ID, key size and signature size, read in
            // that order.
            CommonStructs.AUSvrInfo infoPart = new CommonStructs.AUSvrInfo();

            int dataPassed = 0;
            int keySize = 0;
            int sigSize = 0;
            String theFieldOut = "";

            CommonEnumAndConstants.QFError dotError = CommonEnumAndConstants.QFError.ICNoError;

            try
            {

                // Find the svrInfo part and decode it
                dotError = CommonMethods.ReadFileData(file, dataPassed, 3, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                infoPart.ID = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, dataPassed, 10, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                infoPart.KeySize = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, dataPassed, 10, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                infoPart.SigSize = theFieldOut;

                keySize = CommonMethods.ConvertStringToInt(infoPart.KeySize);
                sigSize = CommonMethods.ConvertStringToInt(infoPart.SigSize);

                // Since SigSize can not currently be 0 
                // No key size means signature verification passed.
                if (String.Compare(infoPart.ID, "AUS") != 0 ||
                    sigSize != keySize)
                {
                    return CommonEnumAndConstants.QFError.AuthenticationError;
                }

                // Skip over the actual signature since it has already been checked
                if (keySize == 0)
                    return CommonEnumAndConstants.QFError.ICNoError;

                // Skips the key and the signature together. For example, keySize 128 with sigSize
                // 128 moves 256 bytes ahead.
                long movePosition = file.Position + keySize + sigSize;
                file.Seek(movePosition, SeekOrigin.Begin);

                // This is not really a call for an 'authentication error',
                // however it is returned to flag upper levels that a DTD has been 
                // received.  The upper levels process this value
                // on the return from ProcessSvrInfo()
                dotError = CommonEnumAndConstants.QFError.AuthenticationError;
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

            return dotError;
        }

        /// <summary>
        /// Reads the summary of the transaction part
        /// </summary>
        /// <param name="file">input stream file descriptor</param>
        /// <returns>QFError code</returns>
        public CommonEnumAndConstants.QFError ReadSummary(FileStream file)
        {
            // Fields are read in the same order WriteTransaction writes them. Reordering either
            // side breaks the other.
            int totalRead = 0;
            CommonEnumAndConstants.QFError dotError = CommonEnumAndConstants.QFError.ICNoError;
            String theFieldOut = "";

            try
            {
                dotError = CommonMethods.ReadFileData(file, totalRead, 3, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                // make those 3 bytes the new Magic Byte string
                summary.MagicBytes = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, totalRead, 8, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                summary.TransSize = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, totalRead, 3, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                summary.SummarySize = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, totalRead, 2, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                summary.SummaryVersion = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, totalRead, 2, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                summary.OriginID = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, totalRead, 3, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                summary.NumberOfParts = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, totalRead, 2, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                summary.AppID = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, totalRead, 2, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                summary.SubAppID = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, totalRead, 3, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                summary.PlatformID = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, totalRead, 32, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                summary.CustomerID = theFieldOut;

                dotError = CommonMethods.ReadFileData(file, totalRead, 5, ref theFieldOut);
                if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    return dotError;

                summary.TransError = theFieldOut;

                // AppIDVersion exists only when SummaryVersion is above 1. Older summaries get a
                // zero in 5 digits so later writes keep the field width.
                if (CommonMethods.ConvertStringToInt(Summary.SummaryVersion) > 1)
                {
                    dotError = CommonMethods.ReadFileData(file, totalRead, 5, ref theFieldOut);
                    if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                        return dotError;

                    summary.AppIDVersion = theFieldOut;
                }
                else
                {
                    summary.AppIDVersion = ZQFTransactionPart.ConvertNumber(0, 5);
                }

                // The digest and the partial download offset exist only when SummaryVersion is
                // above 3. Otherwise they are filled with padding and a zero so the 32 and 8
                // character widths still hold.
                if (CommonMethods.ConvertStringToInt(Summary.SummaryVersion) > 3)
                {
                    dotError = CommonMethods.ReadFileData(file, totalRead, 32, ref theFieldOut);
                    if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                        return dotError;

                    summary.SummaryDigest = theFieldOut;

                    dotError = CommonMethods.ReadFileData(file, totalRead, 8, ref theFieldOut);
                    if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                        return dotError;

                    summary.PartialDldOffset = theFieldOut;
                }
                else
                {
                    summary.SummaryDigest = ZQFTransactionPart.CopyAndPad("", 32);
                    summary.PartialDldOffset = ZQFTransactionPart.ConvertNumber(0, 8);
                }

                // Any summary bytes beyond the 110 known characters are skipped, so a longer
                // summary still leaves the stream at the first part. A seek that returns 0 or less
                // is reported as QFFileSeekErr.
                int extra = GetSummarySize() - 110;
                if ((extra > 0) && (file.Seek(extra, SeekOrigin.Current) <= 0))
                {
                    return CommonEnumAndConstants.QFError.QFFileSeekErr;
                }

                // Stripping happens after all reads. WriteTransaction pads these three fields back
                // to their widths.
                StripPaddingElements();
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

            return CommonEnumAndConstants.QFError.ICNoError;
        }

        /// <summary>
        /// helper function to strip padding
        /// </summary>
        private void StripPaddingElements()
        {
            // Only the text fields that WriteTransaction pads are stripped. The numeric fields
            // keep their fixed width.
            String stripTo = Summary.CustomerID;
            summary.CustomerID = ZQFTransactionPart.StripPadding(stripTo);

            stripTo = Summary.SummaryDigest;
            summary.SummaryDigest = ZQFTransactionPart.StripPadding(stripTo);

            stripTo = Summary.MagicBytes;
            summary.MagicBytes = ZQFTransactionPart.StripPadding(stripTo);
        }

        /// <summary>
        /// Returns the size of the transaction summary
        /// </summary>
        /// <returns>Size</returns>
        private int GetSummarySize()
        {
            return CommonMethods.ConvertStringToInt(Summary.SummarySize);
        }

        /// <summary>
        /// Complete the member variables related to this transaction
        /// This is to do some final numeric calculations 
        /// </summary>
        public void CompleteSummaryHeader()
        {
            int transSize = 0;
            // The part count and total size are recomputed from the current part list. If the size
            // cannot be computed, TransSize is written as 0.
            summary.NumberOfParts = ZQFTransactionPart.ConvertNumber(NumberOfParts, 3);

            if (GetTransactionSize(ref transSize)!= CommonEnumAndConstants.QFError.ICNoError)
            {
                transSize = 0;
            }
            summary.TransSize = ZQFTransactionPart.ConvertNumber(transSize, 8);
        }

        /// <summary>
        /// return the error received from the server, if any
        /// </summary>
        /// <returns>error received from the server</returns>
        public CommonEnumAndConstants.QFError GetTransError()
        {
            // The 5-digit error field from the summary is cast unchecked to QFError.
            return (CommonEnumAndConstants.QFError)CommonMethods.ConvertStringToInt(Summary.TransError);
        }

        /// <summary>
        /// Writes the transaction out 
        /// </summary>
        /// <param name="theStream">output stream that will be populated</param>
        /// <returns>QFError code</returns>
        public CommonEnumAndConstants.QFError WriteTransaction(ref String theStream)
        {
            // Output is appended to theStream, which is not cleared, so any text already in it
            // stays in front of the summary.
            CommonEnumAndConstants.QFError dotError = CommonEnumAndConstants.QFError.ICNoError;
            List<SQFTransPartNode> l = TransPartList;

            try
            {
                // complete missing portions of the header
                CompleteSummaryHeader();

                // MagicBytes, CustomerID and SummaryDigest are padded back to 3, 32 and 32
                // characters. The other fields are expected to already hold their fixed widths.
                theStream += ZQFTransactionPart.CopyAndPad(Summary.MagicBytes, 3);

                theStream +=  Summary.TransSize;
                theStream +=  Summary.SummarySize;
                theStream +=  Summary.SummaryVersion;
                theStream +=  Summary.OriginID;
                theStream +=  Summary.NumberOfParts;
                theStream +=  Summary.AppID;
                theStream +=  Summary.SubAppID;
                theStream +=  Summary.PlatformID;
                theStream +=  ZQFTransactionPart.CopyAndPad(Summary.CustomerID, 32);
                theStream += Summary.TransError ;
                theStream += Summary.AppIDVersion;
                theStream += ZQFTransactionPart.CopyAndPad(Summary.SummaryDigest, 32);
                theStream += Summary.PartialDldOffset;

                // Parts are written in the order they were added. The first failing part stops the
                // loop, and its error is returned with the partial text left in theStream.
                foreach (SQFTransPartNode node in l)
                {
                    // Found transaction part field
                    dotError = node.Part.WritePart(ref theStream);
                    if (dotError != CommonEnumAndConstants.QFError.ICNoError)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return CommonEnumAndConstants.QFError.ICError;
            }
            finally
            {
                l = null;
            }

            return dotError;
        }

        /// <summary>
        /// This function creates a unique tmp file name complete with path
        /// used for downloads and transfer files.
        /// </summary>
        /// <param name="fullPathAndFile">Name of file being created complete with path</param>
        /// <returns>QFError code</returns>
        public static CommonEnumAndConstants.QFError MakeUniqueFileName(ref String fullPathAndFile)
        {
            // On success, fullPathAndFile names an existing empty file whose name has "tmp"
            // replaced by "qfn".
            try
            {
                // first create a temp file via the existing .Net Framework function
                // Per msdn documentation on Path.GetTempFileName:
                //
                //  This method produces a uniquely-named empty file on disk.
                //
                //  This method appends the file name with a .tmp extension.
                //  For example: 
                //             report.txt.tmp. 
                //  If the extension character count exceeds three, the method truncates 
                //  the value to three characters.
                //
                //  This means that userTemp should be od the form qfnnnn.tmp

                string f = Path.GetTempFileName();

                // Change letters to match qfq api definition: qfnttt.tmp
                string newName = Path.GetFileNameWithoutExtension(f).Replace("tmp", "qfn");

                // Move the file to a new name to match the intent of userTemp string
                fullPathAndFile = Path.GetDirectoryName(f) + "\\" + newName + ".tmp";
                // If the move fails, fullPathAndFile already holds the new path while the file
                // still has its original name, so only use the path when ICNoError is returned.
                File.Move(f, fullPathAndFile);

            }
            catch (Exception)
            {
                return CommonEnumAndConstants.QFError.ICError;
            }

            return CommonEnumAndConstants.QFError.ICNoError;
        }


        /// <summary>
        /// Parses the transaction out
        /// This is really used to parse the tran file to find the "Previous
        /// Transaction digest".  See Update Directory Design Specification rev-1.0a
        /// </summary>
        /// <param name="fileName">input transaction file name including path</param>
        /// <param name="digest">output digest populated</param>
        /// <param name="offset">output the offset position</param>
        /// <returns>QFError code</returns>
        public CommonEnumAndConstants.QFError ParsePrevTransFile(String fileName, ref String digest, ref int offset)
        {
            // Returns ICNoError without touching digest or offset when fileName is null, empty or
            // whitespace. Any exception is swallowed, and the last status is returned.
            FileStream file = null;
            CommonEnumAndConstants.QFError dotError = CommonEnumAndConstants.QFError.ICNoError;

            try
            {
                if(!String.IsNullOrEmpty(fileName) && !String.IsNullOrWhiteSpace(fileName))
                {
                    file = File.Open(fileName, FileMode.Open, FileAccess.Read);
    
                    // Skip past the  SecurityInfo part
                    // May find a dtd transitional file so send the error back
                    if ((dotError = ProcessSvrInfo(file)) != CommonEnumAndConstants.QFError.ICNoError)
                    {
                        return dotError;
                    }

                    // Read the summary and skip to the 'PrevDigest'
                    if ((dotError = ReadSummary(file)) != CommonEnumAndConstants.QFError.ICNoError)
                    {
                        return dotError;
                    }
    
                    // The offset is the file length minus the summary and the 23-byte SvrInfo
                    // header. For example, a 1000-byte file with a 110-byte summary gives 1000 -
                    // 110 - 23 = 867.
                    offset = ((int)file.Length - GetSummarySize() - 3 - 10 - 10);
    
                    digest = Summary.SummaryDigest;
                }

            }
            catch (Exception)
            {

            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
                file = null;
            }

            return dotError;
        }


        #region MemberFuntions

        /// <summary>
        /// Structure - SQFTransaction (per the ZQFTransaction.h header file)
        /// </summary>
        public UpdateDirectoryDef.SQFTransactionSummary Summary
        {
            get { return summary; }
            set { summary = value; }
        }

        /// <summary>
        /// change the field
        /// </summary>
        public int NumberOfParts
        {
            // A negative count is clamped to 0. Zero makes size and count fall back to the summary
            // strings.
            get { return numberOfParts; }
            set { if (value < 0)
                    numberOfParts = 0;
                else
                    numberOfParts = value; }
        }

        /// <summary>
        /// Transaction Part List - a list of ZQFTransactionPart
        /// </summary>
        public List<SQFTransPartNode> TransPartList
        {
            get { return transPartList; }
            set { transPartList = value; }
        }

        /// <summary>
        /// Get stream position
        /// </summary>
        public int StreamPosition
        {
            get { return streamPosition; }
            set { streamPosition = value; }
        }

        #endregion


        /// <summary>
        /// This is a value type, so a node read from TransPartList is a copy. Changing its Part or
        /// OffSet does not change the stored element.
        /// </summary>
        public struct SQFTransPartNode
        {
            private ZQFTransactionPart part;

            private int offSet;

            /// <summary>
            /// Constructor
            /// </summary>
            public SQFTransPartNode(int paramOffset = 0)
            {
                // A struct constructor must assign every field before calling property setters.
                // Assigning a default instance first satisfies that.
                this = new SQFTransPartNode();
                Part = new ZQFTransactionPart();
                OffSet = paramOffset;
            }


            /// <summary>
            /// Part Node - member values
            /// </summary>
            public ZQFTransactionPart Part
            {
                get { return part; }
                set { part = value; }
            }

            /// <summary>
            /// Offset Node - member values
            /// </summary>
            public int OffSet
            {
                get { return offSet; }
                // A negative offset is stored as 0.
                set { if (value < 0)
                        offSet = 0;
                    else
                        offSet = value; }
            }
        }
    }
    //@}
}
