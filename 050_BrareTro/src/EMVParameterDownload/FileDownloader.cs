/*
 * Fetches the EMV parameter file for the BBPOS BT21 reader from a REST endpoint and writes it to a
 * fixed file in the roaming application data folder. The caller passes the last update time it
 * knows, and the HTTP outcome is mapped to an UpdateStatus: a 304 means nothing newer, and any
 * status other than 200 is a failure. FilePath is set on every call before any network work, so
 * callers such as PTQTask read it afterwards to find the saved file.
 */
using System;
using System.IO;
using TaskQueue;
using TaskQueue.PTQTaskFactory;

namespace BrareTro.EMVParameterDownload
{
    public class FileDownloader
    {
        public string FilePath { get; set; }

        virtual public UpdateStatus DownloadAndSaveParameterFile(string lastUpdateTime)
        {
            FilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
            FilePath += @"\emv-param-file-BBPOS-BT21";

            //delete if file is already there, else download is not happening
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }

            //Initialising RESTreq
            RESTRequestModel reqData = RESTRequestModel.GetRequestModel(SERVICE_AUTHORIZATION.ENV_BASED);
            reqData.BaseURI = TaskQueue.QBProxy.GetSBSSettingsFor("EMV.ParameterDownload");
            reqData.Method = "POST";
            reqData.Accept = "application/json,text/plain"; //Backend is returning data as text/plain.
            reqData.RequestHeaders.Add("Company-Id", TaskQueue.QBProxy.GetCompanyFileAuthId());
            // A null or empty lastUpdateTime is replaced by a fixed literal, so the body always
            // carries a lastUpdated value.
            reqData.Body = string.Format(@"{{""lastUpdated"":""{1}"" ,""deviceType"":""BBPOS_BT21""}}",
                                          0,              //{0}
                                          (lastUpdateTime != null && lastUpdateTime != "" ) ? lastUpdateTime : "12345678" //{1}
                                        );

            RESTResponseModel respData = null;
            var retrycount = 0;

                RESTApiWrapper restHelper = new RESTApiWrapper();
            // The call is retried at most once. A first 401 reinitializes the payment auth cache
            // and sign-in state and repeats the request, while any other status, or a second 401,
            // ends the loop. A repeated 401 then falls through to DOWNLOAD_FAILED.
            while (true)
            {
                respData = restHelper.GetRESTResponse(ref reqData);
                if ( respData.StatusCode == 401 && retrycount == 0)
                {
                    TaskQueue.QBProxy.Instance.InitalizePaymentAuthCache();
                    TaskQueue.QBProxy.Instance.IsUserSignedinToPayments(false);
                    retrycount++;
                }
                else
                {
                    retrycount = 0;
                    break;
                }
            }


            if (respData.StatusCode == 304)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("No update available to download.");
                return UpdateStatus.FILE_NOT_MODIFIED;
            }
            else if (respData.StatusCode != 200)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error(
                    string.Format("Failed to download emv parameter file. Status code = {0}", respData.StatusCode));
                return UpdateStatus.DOWNLOAD_FAILED;
            }

            try
            {
                // OpenOrCreate does not truncate, so this write depends on the earlier delete to
                // leave no stale bytes from a longer previous file.
                FileStream fileStream = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fileStream);
                sw.Write(respData.Body);
                sw.Flush();
                fileStream.Close();
            }
            catch (Exception e)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error(
                    string.Format("Failed to save EMV parameter file to disk : {0}", e.Message));
                return UpdateStatus.DOWNLOAD_FAILED;
            }
            return UpdateStatus.DOWNLOAD_SUCCEEDED;
        }
    }
}
