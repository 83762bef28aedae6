/*
 * Builds outgoing update-request transactions from file names and MD5 digests, and unpacks the
 * server's reply file into results for each part. On the request side, ICSCalcFileDigest fills
 * each name and digest pair. ICSBuildUDHeader then creates a ZQFTransaction, fills its summary and
 * hands it to AddParts, which adds one UpdRequestPart listing the digests; the transaction is then
 * serialised behind a DATA= prefix. On the reply side, ICSUnpackUDReply first lets
 * PreProcessDLDFiles join a partial download onto the previous transaction file through
 * AppendDataToFile. It then reads the server info, the summary and each part in order from one
 * open stream. Errors travel as QFError codes, and caught exceptions become ICError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using static InetClntUpdated.UpdateDirectory.UpdateDirectoryEnumsAndConstants;
using InetClntUpdated.Utils;

#pragma warning disable IDE1006 // Naming Styles
namespace InetClntUpdated.UpdateDirectory
{
    public class IcsUpDir
    {
        /// <summary>
        /// Sets the file name to the last component of the path even when the file is missing. The
        /// digest is CalculateMD5Hash of the file's text, and a missing file gets the digest of an
        /// empty string, so a missing file and an empty file end up with the same digest.
        /// </summary>
        public static CommonEnumAndConstants.QFError ICSCalcFileDigest(ref CommonStructs.SQFUpdFileDig updFileDig, string fileNameAndPath)
        {
            try
            {
                if (updFileDig.Equals(null) || string.IsNullOrEmpty(fileNameAndPath))
                {
                    return CommonEnumAndConstants.QFError.InvalidParameter;
                }
                updFileDig.FileName = Path.GetFileName(fileNameAndPath);
                if (File.Exists(fileNameAndPath))
                {
                    string fileData = "";
                    // The hash covers the text as decoded by ReadAllText and re-encoded as UTF-8,
                    // not the raw file bytes. For example, a leading UTF-8 byte-order mark is
                    // dropped by ReadAllText and so does not change the digest.
                    fileData = File.ReadAllText(fileNameAndPath);
                    updFileDig.FileDigest = CalculateMD5Hash(fileData);
                }
                else
                {
                    updFileDig.FileDigest = CalculateMD5Hash("");
                }
            }
            catch (Exception)
            {
                return CommonEnumAndConstants.QFError.ICError;
            }

            return CommonEnumAndConstants.QFError.ICNoError;
        }

        /// <summary>
        /// Returns the MD5 of the UTF-8 bytes as 32 uppercase hex characters, with the dashes that
        /// BitConverter inserts removed, which matches UpdDigestLen. For example, "abc" gives
        /// 900150983CD24FB0D6963F7D28E17F72.
        /// </summary>
        public static string CalculateMD5Hash(string stringVal)
        {
            MD5 md5 = MD5.Create();
            byte[] inputBytes = Encoding.UTF8.GetBytes(stringVal);
            return BitConverter.ToString(md5.ComputeHash(inputBytes)).Replace("-", "");
        }

        /// <summary>
        /// Returns the serialised request, with its status reported through error and its length
        /// through transSize. fileInfoSize is passed on as the number of entries of sqfUpdFileDig
        /// to list, so it must not exceed the list's count. ParsePrevTransFile splits
        /// szPrevTransFile into a file name and an initial size, and both go into the summary.
        /// </summary>
        public static string ICSBuildUDHeader(ref CommonEnumAndConstants.QFError error, ref int transSize, List<CommonStructs.SQFUpdFileDig> sqfUpdFileDig, int fileInfoSize, string type, string szExtraData, string hint, CommonStructs.SQFDataHeader dataHeader, string szPrevTransFile)
        {
            string szTransaction = "";
            CommonEnumAndConstants.QFError ics_error = CommonEnumAndConstants.QFError.ICNoError;
            ZQFTransaction Transaction = null;
            try
            {
                CommonStructs.ICItem transItem = new CommonStructs.ICItem("", 0);
                string prevTransFile = "";
                int prevTransFileInitSize = 0;

                Transaction = new ZQFTransaction();
                Transaction.ParsePrevTransFile(szPrevTransFile, ref prevTransFile, ref prevTransFileInitSize);
                Transaction.FillSummary(dataHeader.AppID, dataHeader.SubAppID, dataHeader.PlatformID, dataHeader.CustomerID,
                    dataHeader.AppIDVersion, prevTransFile, prevTransFileInitSize, CommonEnumAndConstants.QFError.ICNoError,
                    UpdateDirectoryEnumsAndConstants.OriginID.kAppWrap, UpdateDirectoryEnumsAndConstants.MagicByte.kStdTrans);
                // If AddParts fails, transItem.Buf stays empty, so the method returns an empty
                // string with transSize 0 and the failing code in error.
                ics_error = AddParts(Transaction, sqfUpdFileDig, fileInfoSize, type, hint, szExtraData);
                if (ics_error == CommonEnumAndConstants.QFError.ICNoError)
                {
                    int transactionSize = 0;
                    ics_error = Transaction.GetTransactionSize(ref transactionSize);
                    if (ics_error == CommonEnumAndConstants.QFError.ICNoError)
                    {
                        // The size counts the transaction plus the five characters of "DATA=". The
                        // prefix string becomes "DATA=" followed by AUClientID and AUSver, which
                        // gives "DATA=AUC01".
                        transItem.Size = transactionSize + "DATA=".Length;
                        transItem.Buf = "DATA=";
                        transItem.Buf += AUClientID + AUSver;
                        szTransaction = transItem.Buf;
                        // WriteTransaction receives the prefix by reference. On success, its
                        // updated value and that value's length become the result.
                        ics_error = Transaction.WriteTransaction(ref szTransaction);
                        // If WriteTransaction fails, the result is still just the prefix,
                        // transSize stays at the transaction size plus five, and error holds the
                        // failure.
                        if (ics_error == CommonEnumAndConstants.QFError.ICNoError)
                        {
                            transItem.Buf = szTransaction;
                            transItem.Size = szTransaction.Length;
                        }
                    }
                }
                error = ics_error;
                transSize = string.IsNullOrEmpty(transItem.Buf) ? 0 : transItem.Size ;
                szTransaction = transItem.Buf;
                return szTransaction;
            }
            catch (Exception e)
            {
                // The method returns whatever szTransaction held when the exception was thrown,
                // which may be empty or may already hold the prefix.
                error = CommonEnumAndConstants.QFError.ICError;
                return szTransaction;
            }
            finally { Transaction = null; }
            
        }

        /// <summary>
        /// Builds a single UpdRequestPart of the given type that lists the first updFileDigSize
        /// entries of updFileDig. It attaches extraData and its hint only when extraData is
        /// non-empty, then sizes and fills the part's header and adds the part to the transaction.
        /// Each step's status gates the next one, and the first failing code is returned.
        /// </summary>
        public static CommonEnumAndConstants.QFError AddParts(ZQFTransaction transaction, List<CommonStructs.SQFUpdFileDig> updFileDig, int updFileDigSize, string type, string hint, string extraData)
        {
            CommonEnumAndConstants.QFError status = CommonEnumAndConstants.QFError.ICNoError;
            UpdRequestPart part = null;
            int dataSize = string.IsNullOrEmpty(extraData) ? 0 : extraData.Length;
            part = new UpdRequestPart();

            try
            {
                if (part == null)
                {
                    return CommonEnumAndConstants.QFError.ICNoMemory;
                }
                if (status != CommonEnumAndConstants.QFError.ICNoError)
                {
                    return status;
                }
                part.Type = type;

                if (status != CommonEnumAndConstants.QFError.ICNoError)
                {
                    return status;
                }
                status = part.StartAddFile();
                // Digests are added in list order, and adding stops at the first entry that is
                // rejected (one with an empty name or digest). That code is then returned without
                // the part being added. An updFileDigSize above the list's count throws and gives
                // ICError.
                for (int i = 0; i < updFileDigSize; i++)
                {
                    if (status != CommonEnumAndConstants.QFError.ICNoError)
                    {
                        break;
                    }
                    status = part.AddFileDigest(updFileDig[i].FileName, updFileDig[i].FileDigest);
                }

                if (status == CommonEnumAndConstants.QFError.ICNoError & dataSize != 0)
                {
                    status = part.SetData(dataSize, hint, extraData);
                }

                if (status != CommonEnumAndConstants.QFError.ICNoError)
                {
                    return status;
                }

                int dataHeaderSize = part.DataHeaderSize;
                int dataSizeOfPart = part.DataSize;
                // The part size is the data length, plus the fixed 57-character request data
                // header, plus 57 characters for each file (25 for the name and 32 for the
                // digest). For example, two files and a 3-character extraData give 3 + 57 + 2 * 57
                // = 174.
                int partSize = dataSizeOfPart + dataHeaderSize;

                partSize += updFileDigSize * (UpdFilenameLen + UpdDigestLen);
                part.FillHeader(partSize, ServiceID.kUpdServ, SubServiceID.kRequest, 0, status, null);
                if (status != CommonEnumAndConstants.QFError.ICNoError)
                {
                    return status;
                }
                // AddPart may change status through its reference argument, and that value is what
                // the method returns.
                part = (UpdRequestPart)transaction.AddPart(part, ref status);
            }
            catch (Exception e)
            {
                return CommonEnumAndConstants.QFError.ICError;
            }
            finally { part = null; }
           return status;
        }

        /// <summary>
        /// Unpacks a downloaded reply transaction into updReplyInfo, with one SQFUpdInfo for each
        /// part. The contents of each part go to a new temp file, and the temp directory is
        /// returned through tempDirectory. When allowPartialProcessing is set, a transaction-level
        /// ICNoMemory does not stop the unpacking, and once the loop finishes that code replaces
        /// the local result.
        /// </summary>
        public static CommonEnumAndConstants.QFError ICSUnpackUDReply(string tmpFilePath, bool allowPartialProcessing, ref CommonEnumAndConstants.QFError error, ref string tempDirectory, string szTransFileName, ref CommonStructs.SQFUpdDownload updReplyInfo)
        {
            CommonEnumAndConstants.QFError qfStatus = CommonEnumAndConstants.QFError.ICNoError;
            string updPartTempFile = "";
            FileStream fileStream = null;

            try
            {
                /*
                    * If this file is a complete file, nothing is done
                    * If this file is a partial file, will return a new file that is made up of
                    * the old version and the partial part downloaded now
                    */
                error = PreProcessDLDFiles(ref tmpFilePath, ref szTransFileName);
                if (error != CommonEnumAndConstants.QFError.ICNoError)
                {
                    return error;
                }

                /*First open the transaction file*/
                fileStream = File.Open(tmpFilePath, FileMode.Open, FileAccess.Read);

                ZQFTransaction transactionFile = new ZQFTransaction();
                if (error != CommonEnumAndConstants.QFError.ICNoError)
                {
                    return error;
                }

                // The stream is read in a fixed order: server info, then the summary, then for
                // each part the main part followed by its update reply data. Each call continues
                // from wherever the previous one left the stream.
                error = transactionFile.ProcessSvrInfo(fileStream);
                if (error != CommonEnumAndConstants.QFError.ICNoError)
                {
                    return error;
                }

                error = transactionFile.ReadSummary(fileStream);
                if (error != CommonEnumAndConstants.QFError.ICNoError)
                {
                    return error;
                }

                error = transactionFile.GetTransError();

                // Any transaction error ends the unpacking here, except ICNoMemory when partial
                // processing is allowed. In that case the code is kept in qfStatus and error is
                // cleared so that the parts are still read.
                if (error != CommonEnumAndConstants.QFError.ICNoError && !(allowPartialProcessing && error == CommonEnumAndConstants.QFError.ICNoMemory))
                {
                    /* Transaction was not successful*/
                    return error;
                }
                qfStatus = error;
                error = CommonEnumAndConstants.QFError.ICNoError;

                updReplyInfo.UpdInfoSize = transactionFile.GetNumberOfParts();
                int UpdInfoSize = updReplyInfo.UpdInfoSize;
                if (UpdInfoSize > 0)
                {
                    updReplyInfo.SqfUpdInfo = new List<CommonStructs.SQFUpdInfo>();
                    // A single ZQFTransactionPart, UpdResponsePart and SQFUpdInfo are created
                    // before the loop and reused for every part. Fields set for an earlier part
                    // therefore stay in place unless the current part overwrites them.
                    ZQFTransactionPart MainPart = new ZQFTransactionPart();
                    UpdResponsePart UpdPart = new UpdResponsePart();
                    CommonStructs.SQFUpdInfo sqfUpdInfo = new CommonStructs.SQFUpdInfo();
                    for (int i = 0; i < UpdInfoSize; i++)
                    {
                        // A failure from the previous pass (getting the temp name or reading the
                        // reply data) is returned here, after that part's entry has already been
                        // added. Entries added before a failure stay in updReplyInfo.
                        if (error != CommonEnumAndConstants.QFError.ICNoError)
                        {
                            return error;
                        }


                        // MainPart reads from the shared stream before UpdPart does, so the two
                        // ReadPart calls must stay in this order.
                        error = MainPart.ReadPart(fileStream);
                        if (error != CommonEnumAndConstants.QFError.ICNoError)
                        {
                            return error;
                        }

                        // Each part gets its own unique temp file name. The directory and file
                        // name are given to UpdPart before ReadPart, and the directory is also
                        // passed back through tempDirectory, so after the loop it holds the last
                        // part's directory.
                        error = ZQFTransaction.MakeUniqueFileName(ref updPartTempFile);
                        if (error == CommonEnumAndConstants.QFError.ICNoError)
                        {
                            UpdPart.TempDir = Path.GetDirectoryName(updPartTempFile);
                            UpdPart.TempFilename = Path.GetFileName(updPartTempFile);
                            tempDirectory = UpdPart.TempDir;
                            error = UpdPart.ReadPart(fileStream);
                            sqfUpdInfo.Error = error;
                            if (error == CommonEnumAndConstants.QFError.ICNoError)
                            {
                                sqfUpdInfo.Error = UpdPart.GetError();
                                sqfUpdInfo.Status = UpdPart.GetStatus();

                                string gotSignature = "";
                                int signatureLen = 0;
                                // Signature verification receives the same stream and the part's
                                // temp file path. Its code goes to AuError, separately from the
                                // part's own Error and Status.
                                sqfUpdInfo.AuError = UpdPart.VerifyAndExtractSignature(fileStream, updPartTempFile, ref gotSignature , ref signatureLen);
                                sqfUpdInfo.Signature = gotSignature;
                                sqfUpdInfo.SignatureLen = signatureLen;
                                sqfUpdInfo.Type = UpdPart.Type;
                                sqfUpdInfo.MoreError = UpdPart.GetMoreError();


                                sqfUpdInfo.UpdFileDig = new CommonStructs.SQFUpdFileDig()
                                {
                                    FileName = UpdPart.Filename,
                                    FileDigest = UpdPart.Digest
                                };
                                sqfUpdInfo.TempFileName = UpdPart.TempFilename;
                                // When the part's file is held at a URL, the entry carries the URL
                                // in place of a temp file name and verification is marked as
                                // deferred. The local temp file is then deleted.
                                if (UpdPart.GetIsFileOutsourced())
                                {
                                    sqfUpdInfo.TempFileName = UpdPart.OutsourcedFileURL;
                                    sqfUpdInfo.AuError = CommonEnumAndConstants.QFError.ICVerifyDeferred;
                                    File.Delete(updPartTempFile); //In case changed to local files in the future
                                }
                            }
                            else
                            {
                                sqfUpdInfo.Error = error;
                            }
                        }
                        updReplyInfo.SqfUpdInfo.Add(sqfUpdInfo);
                    }     // endfor
                    UpdPart = null;

                    if (!allowPartialProcessing && error != CommonEnumAndConstants.QFError.ICNoError)
                    {
                        updReplyInfo.Equals(null);
                    }

                    if (allowPartialProcessing && qfStatus != CommonEnumAndConstants.QFError.ICNoError)
                    {
                        error = qfStatus;
                    }
                }     // endif (UpdInfoSize >0)


                return error;
            }
            catch (Exception e)
            {
                return CommonEnumAndConstants.QFError.ICError;
            }
            finally { fileStream?.Close(); }
        }

        /// <summary>
        /// Joins a partial download onto the previous transaction file. Nothing is joined when
        /// either path is null, empty or whitespace, or when the summary reports no partial
        /// download offset. In those cases the result is ICNoError or the first error from reading,
        /// and transactionFile is left unchanged.
        /// </summary>
        public static CommonEnumAndConstants.QFError PreProcessDLDFiles(ref string transactionFile, ref string szPrevTransFile)
        {
            CommonEnumAndConstants.QFError status = CommonEnumAndConstants.QFError.ICNoError;
            FileStream fileStream = null;
            ZQFTransaction Transaction = null;
            try
            {
                if (!string.IsNullOrEmpty(transactionFile) && !string.IsNullOrWhiteSpace(transactionFile) && !string.IsNullOrEmpty(szPrevTransFile) && !string.IsNullOrWhiteSpace(szPrevTransFile))
                {
                    fileStream = File.Open(transactionFile, FileMode.Open, FileAccess.Read);
                    Transaction = new ZQFTransaction();
                    status = Transaction.ProcessSvrInfo(fileStream);
                    if (status != CommonEnumAndConstants.QFError.ICNoError)
                    {
                        return status;
                    }

                    status = Transaction.ReadSummary(fileStream);
                    if (status != CommonEnumAndConstants.QFError.ICNoError)
                    {
                        return status;
                    }

                    status = Transaction.GetTransError();
                    if (status != CommonEnumAndConstants.QFError.ICNoError)
                    {
                        return status;
                    }

                    // Only whether the partial offset is non-zero matters here. The bytes to
                    // append start at the stream's position after ReadSummary, not at the offset
                    // value itself.
                    if (Transaction.GetPartialDldOffset() != 0)
                    {
                        long offset = fileStream.Position;
                        // The stream is closed before copying. File.Open with FileAccess.Read and
                        // no FileShare argument opens the file without sharing, so
                        // AppendDataToFile could not open the same file again while this stream
                        // stays open.
                        fileStream.Close();
                        status = AppendDataToFile(szPrevTransFile, transactionFile, offset);

                        if (status == CommonEnumAndConstants.QFError.ICNoError)
                        {
                            // Only a joined partial download redirects to the previous file; a
                            // complete reply is unpacked from the downloaded file itself.
                            transactionFile = szPrevTransFile;
                        }
                    }
                }
                return status;
            }
            catch (Exception e)
            {
                return CommonEnumAndConstants.QFError.ICError;
            }
            finally { fileStream?.Close(); fileStream = null; }
        }

        /// <summary>
        /// Appends the bytes of sourceFile, from offset to the end, onto destinationFile, creating
        /// destinationFile if it does not exist, in chunks of at most 2048 bytes. For example, 5000
        /// remaining bytes are copied as 2048, 2048 and 904. An offset at or past the end copies
        /// nothing and returns ICNoError.
        /// </summary>
        public static CommonEnumAndConstants.QFError AppendDataToFile(string destinationFile, string sourceFile, long offset)
        {
            const int bufferLength = 2048;
            CommonEnumAndConstants.QFError status = CommonEnumAndConstants.QFError.ICNoError;
            FileStream dest = null;
            FileStream src = null;
            int bytesRead = 0;     // used to check for read errors
            int bytesRequested = 0;  // used to request bytes to read
            int count = 0;         // total number of bytes read
            int fileLength = 0;     // length of source file
            byte[] buffer = new byte[bufferLength];

            try
            {

                dest = File.Open(destinationFile, FileMode.Append, FileAccess.Write);
                src = File.Open(sourceFile, FileMode.Open, FileAccess.Read);
                src.Seek(offset, SeekOrigin.Begin);
                fileLength = (int)(src.Length - offset);
                while (count < fileLength && status == CommonEnumAndConstants.QFError.ICNoError)
                {
                    if ((fileLength - count) < bufferLength)
                    {
                        bytesRequested = fileLength - count;
                    }
                    else
                    {
                        bytesRequested = bufferLength;
                    }
                    // A short read stops the loop with QFFileReadErr, and chunks already written
                    // stay in the destination.
                    bytesRead = src.Read(buffer, 0, bytesRequested);
                    if (bytesRead != bytesRequested)
                    {
                        status = CommonEnumAndConstants.QFError.QFFileReadErr;
                    }
                    else
                    {
                        dest.Write(buffer, 0, bytesRequested);
                        count += bytesRead;
                    }
                }
                return status;
            }
            catch (Exception e)
            {
                // A missing source throws only after the destination has been opened for append,
                // so the destination may already exist when ICError is returned.
                return CommonEnumAndConstants.QFError.ICError;
            }
            finally { dest?.Close(); src?.Close(); dest = null; src = null; }
        }
    }
}
