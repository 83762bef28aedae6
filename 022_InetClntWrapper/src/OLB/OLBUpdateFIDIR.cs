/*
 * Runs one update-directory exchange driven by a JSON parameter string. Digests of the listed
 * files and a header are built into a request, which is posted to a URL, and the reply is unpacked
 * so that new or updated required files overwrite their copies in the update directory. The
 * LastUpdate entry of that directory's index.ini is then set to the supplied date. The
 * required-file list lives in a static field that SendAndReceiveOLBFIDIRUpdate fills and
 * IsFilesRequired reads during unpacking, so unpacking depends on that field being filled first.
 * Every step reports a QFError, and the first value that is not OK stops the sequence and is
 * returned.
 */
using InetClntUpdated.Transport;
using InetClntUpdated.UpdateDirectory;
using InetClntUpdated.Utils;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace InetClntWrapper.OLB
{
    /// <summary>
    /// Deserialization target for the JSON passed to SendAndReceiveOLBFIDIRUpdate; each
    /// JsonProperty name is the key read from that JSON, which is not the same as the property
    /// name.
    /// </summary>
    public class OLBUpdateJSONParams
    {
        [JsonProperty("NumberOfRequiredFiles")]
        public int numOfFiles { get; set; }

        /// <summary>
        /// One string of file names separated by '#', split in SendAndReceiveOLBFIDIRUpdate, where
        /// the last split entry is dropped; "a.dat#b.dat#" yields two names.
        /// </summary>
        [JsonProperty("RequiredFilesList")]
        public string requiredFilesList { get; set; }

        /// <summary>
        /// Used as a plain string prefix for file names in PopulateUFD but through Path.Combine
        /// elsewhere, so the digest paths only resolve when it ends with a separator.
        /// </summary>
        [JsonProperty("UpdateDirectory")]
        public string updateDirectory { get; set; }

        [JsonProperty("UpdateChannel")]
        public string updateChannel { get; set; }

        [JsonProperty("UpdateDirectoryUrl")]
        public string updateDirectoryURL { get; set; }

        /// <summary>
        /// Written verbatim as the LastUpdate value in index.ini; no date format is checked.
        /// </summary>
        [JsonProperty("CurrentDate")]
        public string currentDate { get; set; }

        [JsonProperty("AppIDVersion")]
        public int appIDVersion { get; set; }

        [JsonProperty("ContentType")]
        public string contentType { get; set; }

    }

    public class OLBUpdateFIDIR
    {
        /// <summary>
        /// Names from the current request, shared by all callers in the process: set by
        /// SendAndReceiveOLBFIDIRUpdate, read by IsFilesRequired and set to null by cleanUp.
        /// </summary>
        static List<string> requiredFiles;

        /// <summary>
        /// Win32 INI writer; a return of zero means the write failed, which WriteUpdatedTimeStamp
        /// turns into ERR_FILE_WRITEFAIL.
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        
        /// <summary>
        /// Fills the fixed identification fields of the request header; only the version varies per
        /// call, and the customer ID is left empty.
        /// </summary>
        public static void PopulateHeader(ref CommonStructs.SQFDataHeader theHeader, int appIDVersion)
        {

            theHeader.AppID = CommonEnumAndConstants.QFAppID.QF_APPID_FIDIR;
            theHeader.SubAppID = CommonEnumAndConstants.QFSubAppID.QF_SUBAPPID_DEFAULT;
            theHeader.PlatformID = CommonEnumAndConstants.QFPlatformID.QF_PLATFID_IOS_SIMULATOR;
            theHeader.AppIDVersion = appIDVersion;
            theHeader.CustomerID = "";
        }

        /// <summary>
        /// Appends one digest per required file to updFileDig. An empty list, or any blank name or
        /// directory, gives ERR_BAD_FILENAME, and the first digest error is returned as is, with
        /// the entries added before it left in the list.
        /// </summary>
        public static CommonEnumAndConstants.QFError PopulateUFD(ref List<CommonStructs.SQFUpdFileDig> updFileDig, List<string> requiredFiles, string dirName)
        {
            CommonStructs.SQFUpdFileDig hFileDig = new CommonStructs.SQFUpdFileDig();

            CommonEnumAndConstants.QFError err = CommonEnumAndConstants.QFError.ERR_OK;

            try
            {
                if(requiredFiles.Count == 0)
                {
                    return CommonEnumAndConstants.QFError.ERR_BAD_FILENAME;
                }

                String thisFileName = "";

                foreach (string fileName in requiredFiles)
                {
                    if(String.IsNullOrEmpty(fileName) || String.IsNullOrWhiteSpace(fileName) || String.IsNullOrEmpty(dirName) || String.IsNullOrWhiteSpace(dirName))
                    {
                        return CommonEnumAndConstants.QFError.ERR_BAD_FILENAME;
                    }

                    thisFileName = dirName + fileName;

                    err = IcsUpDir.ICSCalcFileDigest(ref hFileDig, thisFileName);

                    if ((err) != CommonEnumAndConstants.QFError.ERR_OK) return err;
                    updFileDig.Add(hFileDig);
                }

                // Each loop pass adds exactly one entry, so this trips only when the caller's list
                // already held entries, e.g. 1 existing plus 2 files gives 3 against 2.
                if (updFileDig.Count > requiredFiles.Count || updFileDig.Count < requiredFiles.Count)
                {
                    err = CommonEnumAndConstants.QFError.ERR_BAD_ARGS;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as ERR_BAD_ARGS instead of being
                // propagated.
                TraceMessage.Error("Exception occurred in " + ex.TargetSite.Name + " .Exception: " + ex.Message);
                return CommonEnumAndConstants.QFError.ERR_BAD_ARGS;
            }
            return err;
        }

        /// <summary>
        /// Returns the final QFError as a number, ERR_OK on success. The order is fixed: parse the
        /// JSON, split the file list, build the header and digests, build and post the request,
        /// unpack the reply into the update directory, then stamp index.ini, each stage using the
        /// output of the one before.
        /// </summary>
        public static long SendAndReceiveOLBFIDIRUpdate(string jsonParamValues)
        {
            int numOfFilesInDir = 0;
            String tmpDirectory = "";
            string tmpFilePath = "";

            // Replaced on every call; because the field is static, overlapping calls share one
            // list that IsFilesRequired reads.
            requiredFiles = new List<string>();

            CommonEnumAndConstants.QFError err = CommonEnumAndConstants.QFError.ERR_OK;

            // List of filenames to be included in unpack.
            List<CommonStructs.SQFUpdFileDig> updFileDig = new List<CommonStructs.SQFUpdFileDig>();

            CommonStructs.SQFDataHeader theHeader = new CommonStructs.SQFDataHeader();

            OLBUpdateJSONParams jsonParams = new OLBUpdateJSONParams();

            try
            {
                jsonParams = JsonConvert.DeserializeObject<OLBUpdateJSONParams>(jsonParamValues);

                if (err != CommonEnumAndConstants.QFError.ERR_OK)
                {
                    cleanUp();
                    return (int)err;
                }
                
                // "a.dat#b.dat#" splits into "a.dat", "b.dat" and an empty entry; the RemoveAt
                // below discards the last entry whatever it holds, so only names followed by '#'
                // are kept.
                requiredFiles = jsonParams.requiredFilesList.Split('#').ToList<string>();

                if(requiredFiles.Count == 0)
                {
                    err = CommonEnumAndConstants.QFError.ERR_INVALIDARG;
                    cleanUp();
                    return (int)err;
                }
                // An empty RequiredFilesList splits into one empty entry, which this removes,
                // leaving no names; PopulateUFD then returns ERR_BAD_FILENAME.
                requiredFiles.RemoveAt(requiredFiles.Count - 1);

                PopulateHeader(ref theHeader, jsonParams.appIDVersion);

                err = PopulateUFD(ref updFileDig, requiredFiles, jsonParams.updateDirectory);

                if (err != CommonEnumAndConstants.QFError.ERR_OK)
                {
                    cleanUp();
                    return (int)err;
                }

                // err is passed by reference and set by the builder, which is why it is checked
                // right after the request string is produced.
                string commandRequest = IcsUpDir.ICSBuildUDHeader(ref err, ref numOfFilesInDir, updFileDig, updFileDig.Count, jsonParams.updateChannel, null, null, theHeader, null);
                
                if (err != CommonEnumAndConstants.QFError.ERR_OK)
                {
                    cleanUp();
                    return (int)err;
                }
                
                TransportFunctions transportFunctions = new TransportFunctions();

                int timeout = 30000;
                // Posts with the JSON-supplied content type and a timeout value of 30000; the
                // returned string is used as the path of the reply file, and an empty string
                // counts as a receive failure.
                tmpFilePath = transportFunctions.SendPostData(jsonParams.updateDirectoryURL, commandRequest, jsonParams.contentType, timeout, commandRequest.Length);

                if (String.Compare(tmpFilePath, "") == 0)
                {
                    err = CommonEnumAndConstants.QFError.ERR_RECV;
                    cleanUp();
                    return (int)err;
                }

                // tmpDirectory is filled by the unpack step and then names the folder where
                // WriteUpdatedTimeStamp builds its temporary index.ini.
                err = UnpackAndUpdate(tmpFilePath, false, jsonParams.updateDirectory, ref tmpDirectory);

                if (err != CommonEnumAndConstants.QFError.ERR_OK)
                {
                    cleanUp();
                    return (int)err;
                }

                err = WriteUpdatedTimeStamp(tmpDirectory, jsonParams.updateDirectory, jsonParams.currentDate);

                if (err != CommonEnumAndConstants.QFError.ERR_OK)
                {
                    cleanUp();
                    return (int)err;
                }
            }
            catch (Exception ex)
            {
                // Any exception, for example from malformed JSON or a missing RequiredFilesList,
                // is logged and reported as ERR_BAD_ARGS.
                TraceMessage.Error("Exception occurred in " + ex.TargetSite.Name + " .Exception: " + ex.Message);
                return (int)CommonEnumAndConstants.QFError.ERR_BAD_ARGS;
            }
            finally
            {
                updFileDig = null;
            }

            return (int)err;
        }

        /// <summary>
        /// Case-sensitive match of a reply's file name against each required name; requiredFiles
        /// must have been set by SendAndReceiveOLBFIDIRUpdate first, or the foreach throws on null.
        /// </summary>
        public static bool IsFilesRequired(string fileName)
        {
            bool isRequired = false;
            foreach (string file in requiredFiles)
            {
                if (String.Compare(fileName, file) == 0)
                {
                    isRequired = true;
                    break;
                }
            }

            return isRequired;
        }

        /// <summary>
        /// Unpacks the reply file into a temp folder whose path is returned through tempDirectory.
        /// Each entry that names a required file and has status 'n' or 'u' is copied into
        /// updateDirectory, overwriting any existing copy. The reply file and all unpacked entry
        /// files are deleted once every entry has been handled.
        /// </summary>
        public static CommonEnumAndConstants.QFError UnpackAndUpdate(string tmpFilePath, bool allowPartialProcessing, string updateDirectory, ref string tempDirectory)
        {
            List<string> tempFiles = new List<string>();
            CommonEnumAndConstants.QFError sqfErr = CommonEnumAndConstants.QFError.ERR_OK;
            string filePath = "";
            string dirFilePath = "";

            try
            {
                CommonStructs.SQFUpdDownload hTransInfo = new CommonStructs.SQFUpdDownload();

                // The unpack call both returns an error and receives sqfErr by reference; its
                // return value is the one kept.
                sqfErr = IcsUpDir.ICSUnpackUDReply(tmpFilePath, allowPartialProcessing, ref sqfErr, ref tempDirectory, null, ref hTransInfo);
                // Queued for deletion at the end together with every unpacked entry file.
                tempFiles.Add(tmpFilePath);

                if (sqfErr != CommonEnumAndConstants.QFError.ERR_OK)
                {
                    return sqfErr;
                }

                // A reply with no entries is reported as ERR_INVALIDARG, though the reply file is
                // still deleted below.
                if (hTransInfo.UpdInfoSize > 0)
                {
                    char status;

                    foreach (CommonStructs.SQFUpdInfo hInfo in hTransInfo.SqfUpdInfo)
                    {
                        // The numeric status is cast to a character so it can be matched against
                        // 'n' and 'u'.
                        status = (char)hInfo.Status;

                        if (String.IsNullOrEmpty(tempDirectory) || String.IsNullOrWhiteSpace(tempDirectory)
                            || String.IsNullOrEmpty(hInfo.TempFileName) || String.IsNullOrWhiteSpace(hInfo.TempFileName))
                        {
                            return CommonEnumAndConstants.QFError.ERR_BAD_FILENAME;
                        }

                        filePath = Path.Combine(tempDirectory, hInfo.TempFileName);
                        tempFiles.Add(filePath);

                        if (IsFilesRequired(hInfo.UpdFileDig.FileName))
                        {
                            // Only these two status letters cause a copy; entries with any other
                            // status are skipped.
                            if (status == 'n' || status == 'u')
                            {
                                if (String.IsNullOrEmpty(hInfo.UpdFileDig.FileName) || String.IsNullOrWhiteSpace(hInfo.UpdFileDig.FileName)
                                    || String.IsNullOrEmpty(updateDirectory) || String.IsNullOrWhiteSpace(updateDirectory))
                                {
                                    return CommonEnumAndConstants.QFError.ERR_BAD_FILENAME;
                                }

                                dirFilePath = Path.Combine(updateDirectory, hInfo.UpdFileDig.FileName);

                                FileInfo finfo = new FileInfo(filePath);

                                // The check is made on the unpacked source file, not on the
                                // destination in updateDirectory.
                                if(finfo.IsReadOnly == true)
                                {
                                    return CommonEnumAndConstants.QFError.ERR_FILE_WRITEACCESSFAIL;
                                }

                                File.Copy(filePath, dirFilePath, true);
                                continue;
                            }

                        }
                    }
                }
                else
                {
                    sqfErr = CommonEnumAndConstants.QFError.ERR_INVALIDARG;
                }

                // Reached only when no earlier return was taken; deletes the reply file and each
                // unpacked entry file.
                foreach (String tempfile in tempFiles)
                {

                    File.Delete(tempfile);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception occurred in " + ex.TargetSite.Name + " .Exception: " + ex.Message);
                return CommonEnumAndConstants.QFError.ERR_BAD_ARGS;
            }
            return sqfErr;

        }

        /// <summary>
        /// Sets LastUpdate in the [UpdateDir] section of updateDirectory's index.ini. The file is
        /// copied into tempDirectory, the copy is edited through WritePrivateProfileString and
        /// copied back over the original, and the copy is then deleted.
        /// </summary>
        public static CommonEnumAndConstants.QFError WriteUpdatedTimeStamp(string tempDirectory, string updateDirectory, string currentDate)
        {
            FileStream src = null;
            FileStream dest = null;

            try
            {
                String srcPath = Path.Combine(tempDirectory, "index.ini");
                String destPath = Path.Combine(updateDirectory, "index.ini");

                int readBytes = 0;
                int totalBytesCopied = 0;

                // src is opened on destPath, the update directory's index.ini, and dest on
                // srcPath, which creates or truncates the copy in the temp folder.
                src = File.Open(destPath, FileMode.Open, FileAccess.Read);
                dest = File.Open(srcPath, FileMode.Create, FileAccess.Write);

                // The file is read in one call into a buffer of its full length; a short read
                // returns ERR_FILE_READFAIL instead of reading again, and a 0-byte file skips the
                // loop and leaves an empty copy.
                int fileSize = (int)src.Length;
                byte[] fileData = new byte[fileSize];

                while (totalBytesCopied < fileSize)
                {
                    readBytes = src.Read(fileData, 0, fileSize);
                    if (readBytes != fileSize)
                    {
                        return CommonEnumAndConstants.QFError.ERR_FILE_READFAIL;
                    }
                    totalBytesCopied += readBytes;
                    dest.Write(fileData, 0, readBytes);
                }

                // Both streams are closed before the INI write, so the copy is no longer held open
                // while WritePrivateProfileString edits it.
                src.Close();
                dest.Close();
                if (WritePrivateProfileString("UpdateDir", "LastUpdate", currentDate, (srcPath)) == 0)
                {
                    return CommonEnumAndConstants.QFError.ERR_FILE_WRITEFAIL;
                }
                // Overwrites the update directory's index.ini with the edited copy.
                File.Copy(srcPath, destPath, true);

                File.Delete(srcPath);

                return CommonEnumAndConstants.QFError.ERR_OK;
            }
            catch (Exception ex)
            {
                // Closes whichever streams were opened before the failure; the null checks cover a
                // failure before either was opened.
                src?.Close();
                dest?.Close();
                TraceMessage.Error("Exception occurred in " + ex.TargetSite.Name + " .Exception: " + ex.Message);
                return CommonEnumAndConstants.QFError.ERR_BAD_ARGS;
            }
        }

        /// <summary>
        /// Called on the error paths of SendAndReceiveOLBFIDIRUpdate; after it runs,
        /// IsFilesRequired throws until a new call refills the list.
        /// </summary>
        static void cleanUp()
        {
            requiredFiles = null;
        }

        /// <summary>
        /// The finalizer of any instance also clears the static list shared by all callers.
        /// </summary>
        ~OLBUpdateFIDIR()
        {
            cleanUp();
        }
    }
}
