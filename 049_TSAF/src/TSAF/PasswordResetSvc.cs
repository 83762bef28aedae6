/*
 * Wraps a remote account-validation REST service in a COM-visible class, posting JSON to endpoints
 * under one base URL and turning every outcome into an integer PwdRstSvcStatus code instead of an
 * exception. SetUrlTidAndToken sets the static base URL, a new transaction id and the
 * authorization token, and every later request sends them as the transactionId and Authorization
 * headers; GetEncryptedKey can recover the token and id from AppDomain data instead. Each call
 * that carries file data URL-encodes the file GUID and major version through EncodeFileInformation
 * into an additionalInfo property. When a WebException occurs, each method reads the error body to
 * trace the server's code and message. Values the COM caller needs come back through ref strings,
 * such as semicolon-separated email records whose fields line up with the parameters of the token
 * methods.
 */
using SXML;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Runtime.InteropServices;
using System.IO;

namespace TSAF
{
    /// <summary>



    /// Password reset COM server



    /// </summary>



    /// 
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1936BAEB-33C0-4C76-BB7B-A5B9EB923536")]
    [ProgId("TSAF.PasswordResetSvc")]
    public class PasswordResetSvc : _PasswordResetSvc
    {
        /// <summary>
        /// Timeout in milliseconds as HttpWebRequest.Timeout reads it, so 60000 gives
        /// GetRequestStream and GetResponse up to 60 seconds each before a WebException that
        /// carries no response, which the catch blocks report as WEB_EXCEPTION.
        /// </summary>
        const int TIMEOUT = 60000;
        /// <summary>
        /// Base URL shared by every instance because it is static; SetUrlTidAndToken replaces it,
        /// and each method appends its own path such as /v2/sendToken or /v2/updateStatus.
        /// </summary>
        static string url = @"https://accountvalidation.service.example";
        /// <summary>
        /// Sent in the transactionId header and prefixed to every trace line; it stays null until
        /// SetUrlTidAndToken runs or GetEncryptedKey recovers it, and as a static it is shared by
        /// all instances in the AppDomain.
        /// </summary>
        static string transId = null;
        /// <summary>
        /// Sent unchanged as the Authorization header of every request; it is shared in the same
        /// way as transId and has the same AppDomain fallback in GetEncryptedKey.
        /// </summary>
        static string simpleAuthToken = null;
        /// <summary>
        /// Key-type labels sent with each admin key and compared with the keyType the service
        /// returns, so a label that differs from the service's string makes the key echo-back in
        /// the result records come out empty.
        /// </summary>
        const string SBOADMINKEYIDENTIFIER = "SBO";
        const string ACCOUNTANTADMINKEYIDENTIFIER = "Accountant";
        const string BACKUPADMINKEYIDENTIFIER = "Backup";
        /// <summary>
        /// Compared with StatusCode.ToString(); HttpStatusCode has no named member for 499, so
        /// Enum.ToString yields the digits and this matches a raw 499 reply.
        /// </summary>
        const string STATUSFORINVALIDORUSEDTOKEN = "499";
        /// <summary>
        /// Names of the AppDomain data slots that SetUrlTidAndToken writes and GetEncryptedKey
        /// reads back when its static token or id is empty.
        /// </summary>
        const string TOKENFOREXTERNALPRT = "AUTHTOKEN";
        const string TIDFOREXTERNALPRT = "TID";

        /// <summary>



        /// Provides standard connection info for every function in this class



        /// </summary>



        /// 
        public void SetUrlTidAndToken(string requestUrl, string authToken)
        {
            // Any exception is traced and swallowed, so the caller gets no sign of failure and the
            // statics may be left only partly updated.
            try
            {
                // Null or empty selects the built-in base URL, so a later call with an empty value
                // undoes an earlier custom URL.
                if (string.IsNullOrEmpty(requestUrl))
                {
                    url = "https://accountvalidation.service.example";
                }
                else
                {
                    // The given URL is used as is and joined with paths like /v2/sendToken, so a
                    // trailing slash here produces a double slash in every request URI.
                    url = requestUrl;
                }
                // A new GUID on each call, so every call to this method starts a fresh transaction
                // id that all following requests from any instance carry.
                transId = Guid.NewGuid().ToString();

                // Publishing the token and id as AppDomain data gives GetEncryptedKey a second
                // source it reads when its static copies are empty.
                AppDomain ad = AppDomain.CurrentDomain;
                ad.SetData(TOKENFOREXTERNALPRT, authToken);
                ad.SetData(TIDFOREXTERNALPRT, transId);
                // Stored as given, including null or empty; nothing here checks it before the
                // request methods add it to their headers.
                simpleAuthToken = authToken;
                // Only the transaction id and URL are traced; the token value itself does not
                // appear in the message.
                ManagedCommon.Utils.Tracing.TraceMessage.Info("TransId:" + transId + " SetUrlTidAndToken: Service URL is :" + url);
            }
            catch (Exception e)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId: " + transId + ":Exception occurred in SetUrlTidAndToken, Details" + e.Message);
            }
        }

        /// <summary>



        /// Gets list of email contents for the Admin keys which have emailId.



        /// </summary>



        /// <param name="primaryAdminKey">PrimaryAdminKey</param>



        /// <param name="secondaryAdminKey">Secondary adminkey of SBO or accountant</param>



        /// <param name="backupAdminKey">Backup adminkey</param>



        /// <param name="primaryKeyType">Admin Key Type Identifier for the primary key,To identifier the keyIdentifier SBO/Accountant</param>



        /// <param name="fileGUID">FileGUID which is  guid of the file/org</param>



        /// <param name="majorVersion">majorversion identifier of the qbw file version</param>



        /// <param name="emailContentsList">List of Email contents that needs to be sent to customer in shape of maskedemail,hashedData,key,keyType</param>



        /// <param name="emailContentsListCount">length EmailContents list count</param>



        /// <returns>returns the status of the operation.</returns>



        public int GetEmailsContentsList(string primaryAdminKey, string secondaryAdminKey, string backupAdminKey, string primaryKeyType, 
            string fileGUID, string majorVersion, ref string emailContentsList, ref int emailContentsListCount)
        {
            // Starts as FAILED; only a fully parsed 2xx reply sets SUCCESS, and the catch blocks
            // overwrite it with WEB_EXCEPTION, FAILED or EXCEPTION.
            PwdRstSvcStatus rc = PwdRstSvcStatus.FAILED;
            string requestURI = string.Format("{0}/v2/fetchEmailInfo", url);
            // This runs before the try block, so an exception thrown while encoding the file data
            // leaves the method directly instead of becoming a status code.
            string jsonDataForAdditionalInfo = EncodeFileInformation(fileGUID, majorVersion);
            // Both outputs are cleared first, so any failing path hands back an empty string and a
            // count of zero rather than the caller's old values.
            emailContentsList = "";
            emailContentsListCount = 0;
            string secondaryKeyType = string.Empty;
            // Only the exact string SBO as primary makes the secondary key Accountant; any other
            // primaryKeyType, such as Accountant, null or an unknown label, makes the secondary
            // SBO, so primary Accountant pairs with secondary SBO.
            if(primaryKeyType == SBOADMINKEYIDENTIFIER)
            {
                secondaryKeyType = ACCOUNTANTADMINKEYIDENTIFIER;
            }
            else
            {
                secondaryKeyType = SBOADMINKEYIDENTIFIER;
            }
            try
            {
                // Create returns the general WebRequest type, which is cast here; a malformed URL
                // or a non-HTTP scheme throws and ends in the general catch as EXCEPTION.
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(requestURI);
                httpWebRequest.Method = "POST";
                httpWebRequest.Timeout = TIMEOUT;
                httpWebRequest.Accept = "application/json";
                // The same two headers go on every request in this class, tying the server's
                // records to the id and token that SetUrlTidAndToken set.
                httpWebRequest.Headers.Add("transactionId", transId);
                httpWebRequest.Headers.Add("Authorization", simpleAuthToken);
                EmailRequest emailRequest = new EmailRequest();
                emailRequest.additionalInfo = jsonDataForAdditionalInfo;
                List<AdminKeys> adminKeys = new List<AdminKeys>();
                // Empty keys are left out of the request, while a null key throws on Length and
                // the call returns EXCEPTION.
                if (primaryAdminKey.Length > 0)
                {
                    // Keys are URL-encoded before they go into the JSON body, so for instance +
                    // travels as %2b and / as %2f.
                    adminKeys.Add(new AdminKeys(HttpUtility.UrlEncode(primaryAdminKey), primaryKeyType));
                }
                if (secondaryAdminKey.Length > 0)
                {
                    adminKeys.Add(new AdminKeys(HttpUtility.UrlEncode(secondaryAdminKey), secondaryKeyType));
                }
                if (backupAdminKey.Length > 0)
                {
                    adminKeys.Add(new AdminKeys(HttpUtility.UrlEncode(backupAdminKey), BACKUPADMINKEYIDENTIFIER));
                }
                
                // With all three keys empty the list is sent empty and the outcome depends only on
                // the service's reply.
                emailRequest.adminKeys = adminKeys;

                // JavaScriptSerializer writes the EmailRequest's public members as JSON, so the
                // member names of that type become the property names the service receives.
                var serialized = new JavaScriptSerializer().Serialize(emailRequest);
                byte[] postData = Encoding.UTF8.GetBytes(serialized);
                httpWebRequest.ContentType = "application/json";
                // ContentLength is the UTF-8 byte count, not the string length, so non-ASCII
                // characters in a value still give a matching header.
                httpWebRequest.ContentLength = postData.Length;
                // The body must be written and the stream closed before GetResponse;
                // HttpWebRequest raises a WebException from GetResponse for 4xx and 5xx replies,
                // which is why error bodies are read in the catch blocks.
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(postData, 0, postData.Length);
                requestStream.Close();
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        var responseContent = streamReader.ReadToEnd();
                        // The body must be a JSON array of EmailContents; a single object or
                        // malformed JSON makes Deserialize throw, and the call returns EXCEPTION.
                        List<EmailContents> emailResponseList = new JavaScriptSerializer().Deserialize<List<EmailContents>>(responseContent);
                        int contentListCount = emailResponseList.Count;
                        if (contentListCount > 0)
                        {
                            for (int i = 0; i < contentListCount; i++)
                            {
                                // A new object for every entry, so a key type that matches none
                                // of the three leaves the key empty.
                                EmailContents tempEmailContents = new EmailContents();

                                // An entry is taken only when both message and errorCode are null;
                                // either one being set marks a per-key failure that is traced and
                                // skipped.
                                if ((emailResponseList[i].message == null) && (emailResponseList[i].errorCode == null))
                                {
                                    tempEmailContents.maskedEmail = emailResponseList[i].maskedEmail;
                                    tempEmailContents.hashedData = emailResponseList[i].hashedData;
                                    tempEmailContents.keyType = emailResponseList[i].keyType;
                                    // The service's keyType selects which caller key is echoed
                                    // back, encoded as in the request, so each record carries the
                                    // key value the token calls take.
                                    if (primaryKeyType == tempEmailContents.keyType)
                                    {
                                        tempEmailContents.key = HttpUtility.UrlEncode(primaryAdminKey);
                                    }
                                    else if (secondaryKeyType == tempEmailContents.keyType)
                                    {
                                        tempEmailContents.key = HttpUtility.UrlEncode(secondaryAdminKey);
                                    }
                                    else if (BACKUPADMINKEYIDENTIFIER == tempEmailContents.keyType)
                                    {
                                        tempEmailContents.key = HttpUtility.UrlEncode(backupAdminKey);
                                    }
                                    // Each record is maskedEmail,hashedData,key,keyType followed
                                    // by a semicolon; two good entries give a string like
                                    // m1,h1,k1,SBO;m2,h2,k2,Backup; and a count of 2.
                                    emailContentsList = emailContentsList + string.Format("{0},{1},{2},{3};", tempEmailContents.maskedEmail, tempEmailContents.hashedData, tempEmailContents.key, tempEmailContents.keyType);
                                    // The count tracks only the records appended, so entries
                                    // skipped for errors lower it below the length of the
                                    // service's array.
                                    emailContentsListCount = emailContentsListCount + 1;
                                }
                                else
                                {
                                    // Per-key failures are traced but do not change rc, so one
                                    // failed key does not stop the others from being returned.
                                    ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " KeyType: " + emailResponseList[i].keyType + " in GetEmailsContentsList(), Failed with error Code: " + emailResponseList[i].errorCode + " and error Message is: " + emailResponseList[i].message);
                                }
                            }
                        }

                        // SUCCESS is set even when the array was empty or every entry failed, so
                        // callers must also check emailContentsListCount for zero.
                        rc = PwdRstSvcStatus.SUCCESS;
                        ManagedCommon.Utils.Tracing.TraceMessage.Info("TransId:" + transId + " GetEmailsContentsList() is successful.");
                    }
                }
            }
            catch (WebException ex)
            {
                try
                {
                    // ex.Response is null for failures without an HTTP reply, such as a timeout or
                    // refused connection, and that case keeps WEB_EXCEPTION.
                    HttpWebResponse webres = ((HttpWebResponse)ex.Response);
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    if (webres != null)
                    {
                        string error = string.Empty;
                        // Only a 500 reply is parsed as a JSON array of per-key errors and turned
                        // into FAILED; other statuses keep WEB_EXCEPTION and log the raw body.
                        if (((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.InternalServerError)
                        {
                            rc = PwdRstSvcStatus.FAILED;
                            using (StreamReader streamReader = new StreamReader(webres.GetResponseStream()))
                            {
                                var responseContent = streamReader.ReadToEnd();
                                List<EmailContents> emailResponseList = new JavaScriptSerializer().Deserialize<List<EmailContents>>(responseContent);
                                // A null list is traced with a fixed note instead of being
                                // dereferenced.
                                if(emailResponseList != null)
                                {
                                    int contentListCount = emailResponseList.Count;
                                    if (contentListCount > 0)
                                    {
                                        for (int i = 0; i < contentListCount; i++)
                                        {
                                            // Here both message and errorCode must be set for an
                                            // entry to be reported, so entries carrying only one
                                            // of them are left out of the trace.
                                            if((emailResponseList[i].message != null) && (emailResponseList[i].errorCode != null))
                                            {
                                                // Messages are joined one per line so that a single
                                                // trace entry lists every failed key.
                                                error = error + "TransId:" + transId + " KeyType " + emailResponseList[i].keyType + " in GetEmailsContentsList(), Failed with error Code: " + emailResponseList[i].errorCode + " and error Message is: " + emailResponseList[i].message + "\n";
                                            }
                                           
                                        }
                                    }
                                }
                                else
                                {
                                    error = "emailContents is null";
                                }
                                
                            }
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception: GetEmailsContentsList(), Failed and Details are:" + error);
                        }
                        else
                        {
                            // Bodies of statuses other than 500 are logged as plain text without
                            // any JSON parsing.
                            error = new StreamReader(webres.GetResponseStream()).ReadToEnd();
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception:With Status Code " + webres.StatusCode.ToString() + "received in GetEmailsContentsList(), Details:" + error);
                        }
                    }
                    else
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception: Response is NULL in GetEmailsContentsList(), Details:" + ex.Message);
                    }
                }
                catch (Exception ex1)
                {
                    // A failure while reading or parsing the error body, such as a 500 body that
                    // is not an array, lands here and turns any FAILED back into WEB_EXCEPTION.
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Unexpected Exception occurred in GetEmailsContentsList(), Details:" + ex1.Message);
                }
            }
            catch (Exception ex)
            {
                // Failures outside HTTP status handling, such as a null key, bad JSON in a 2xx
                // body or an invalid URL, return EXCEPTION.
                rc = PwdRstSvcStatus.EXCEPTION;
                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception occurred in GetEmailsContentsList(), Details:" + ex.Message);
            }
            finally
            {
            }
            // The enum is returned as its integer value so the COM caller receives a plain number.
            return (int)rc;
        }

        /// <summary>



        /// Method to version of the file and guid of the file in the shape of key value pair in jsonstring and encoded.



        /// </summary>



        /// <param name="fileguid">the guid value of the file</param>



        /// <param name="fileversion">the majorversion value of the file</param>



        /// <returns>the guid and version of file encoded in jsonstring shape.</returns>



        private static string EncodeFileInformation(string fileguid, string fileversion)
        {
            // Builds two key-value pairs in a fixed order, major version first and file GUID
            // second, with key names that KeyValueSerializer supplies by enum index.
            ArrayList al = new ArrayList();

            // The returned array is indexed by ALLOWED_TOKENS values, so it must hold entries at
            // both positions or the lookups below throw.
            string[] keys = KeyValueSerializer.GetAvailableKeys();

            // Always serialize the major version
            KeyValueSerializer kvs = new KeyValueSerializer(keys[(int)KeyValueSerializer.ALLOWED_TOKENS.MAJOR_VERSION_NUMBER], fileversion);
            al.Add(kvs);

            // Serialize the FileGUID
            kvs = new KeyValueSerializer(keys[(int)KeyValueSerializer.ALLOWED_TOKENS.FILE_GUID_NUMBER], fileguid);
            al.Add(kvs);

            // The serialized text is URL-encoded so it travels as one opaque string in the
            // additionalInfo JSON property; every endpoint that takes file data receives it
            // encoded the same way.
            return HttpUtility.UrlEncode(KeyValueSerializer.Serialize(al));
        }

        /// <summary>
        /// Copies each field into a fresh dictionary with null values replaced by empty strings, so
        /// a missing argument is sent as an empty string rather than JSON null; fields key = null
        /// and token = t give a body whose key is "" and token is "t".
        /// </summary>
        private static string SerializeRequestBody(Dictionary<string, string> fields)
        {
            Dictionary<string, string> body = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> field in fields)
            {
                // Add cannot meet a duplicate key here because the source is itself a dictionary
                // whose keys are unique.
                body.Add(field.Key, field.Value ?? string.Empty);
            }
            return new JavaScriptSerializer().Serialize(body);
        }

        /// <summary>



        /// Method to invoke rest api to send validation token to email address of the customer.



        /// </summary>



        /// <param name="adminKey">encoded adminKey corresponding to the emailId</param>



        /// <param name="hashedEmail">hashedEmailId corresponding to the emailId</param>



        /// <param name="keyType">identify whether it is a SBO/Accountant corresponding to the email</param>



        /// <param name="fileGUID">the intial guid of file which is fileGUID when file is created in tsaf validateAdminKey webcall,incase of sampledata it is companyguid</param>



        /// <param name="majorVersion">the majorVersion of the qbw file which is version of the file at the time fileGUID is set in tsaf valiadteAdminKey call </param>



        /// <returns>returns the status of the operation.</returns>



        public int InitiateTokenRequestForEmail(string adminKey, string hashedEmail, string keyType, string fileGUID, string majorVersion)
        {
            // Same status scheme as the other calls: FAILED by default and SUCCESS only on a 200
            // or 204 reply.
            PwdRstSvcStatus rc = PwdRstSvcStatus.FAILED;
            string requestURI = string.Format("{0}/v2/sendToken", url);
            HttpWebRequest httpWebRequest;
            try
            {
                // Unlike GetEmailsContentsList, the file data is encoded inside the try block, so
                // a failure there becomes EXCEPTION.
                string jsonDataForAdditionalInfo = EncodeFileInformation(fileGUID, majorVersion);
                httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(requestURI);
                httpWebRequest.Method = "POST";
                httpWebRequest.Timeout = TIMEOUT;
                httpWebRequest.Accept = "application/json";
                httpWebRequest.Headers.Add("transactionId", transId);
                httpWebRequest.Headers.Add("Authorization", simpleAuthToken);
                // adminKey is sent as given and not encoded here; the key field of a
                // GetEmailsContentsList record is already URL-encoded, and hashedData and keyType
                // come from the same record.
                string data = SerializeRequestBody(new Dictionary<string, string>
                {
                    { "key", adminKey },
                    { "hashedData", hashedEmail },
                    { "keyType", keyType },
                    { "additionalInfo", jsonDataForAdditionalInfo }
                });
                byte[] postData = Encoding.UTF8.GetBytes(data);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.ContentLength = postData.Length;
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(postData, 0, postData.Length);
                requestStream.Close();
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    // Only 200 and 204 count as success; any other status that GetResponse returns
                    // without throwing is logged and leaves FAILED.
                    if (httpWebResponse.StatusCode == HttpStatusCode.NoContent || httpWebResponse.StatusCode == HttpStatusCode.OK)
                    {
                        rc = PwdRstSvcStatus.SUCCESS;
                        ManagedCommon.Utils.Tracing.TraceMessage.Info("TransId:" + transId + " InitiateTokenRequestForEmail() is successful.");
                    }
                    else
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " InitiateTokenRequestForEmail(), Failed with status Code " + httpWebResponse.StatusCode.ToString()); ;
                    }
                }

            }
            catch (WebException ex)
            {
                try
                {
                    HttpWebResponse webres = ((HttpWebResponse)ex.Response);
                    // WEB_EXCEPTION stays for any status other than 500 and for failures with no
                    // response at all.
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    if (webres != null)
                    {
                        // The body is read before the status test so it can be parsed for a 500 or
                        // logged raw for other statuses.
                        string internalServerError = new StreamReader(webres.GetResponseStream()).ReadToEnd();
                        if (webres.StatusCode == HttpStatusCode.InternalServerError)
                        {
                            rc = PwdRstSvcStatus.FAILED;
                            // A 500 body is expected to be one JSON object with errorCode and
                            // message; a body that is not valid JSON throws into the inner catch
                            // and the status reverts to WEB_EXCEPTION.
                            PwdRstSvcResponse pwdRstSvcResponse = new JavaScriptSerializer().Deserialize<PwdRstSvcResponse>(internalServerError);
                            if (pwdRstSvcResponse != null)
                            {
                                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " InitiateTokenRequestForEmail(), Failed with error Code " + pwdRstSvcResponse.errorCode + " and error Message is " + pwdRstSvcResponse.message);
                            }
                            else
                            {
                                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " InitiateTokenRequestForEmail(), tokenValidationResponse response is null  and exception Message is " + ex.Message);
                            }
                        }
                        else
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception:With Status Code " + webres.StatusCode.ToString() + "occurred in InitiateTokenRequestForEmail(), Details:" + internalServerError);
                        }
                    }
                    else
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception: Response is NULL in InitiateTokenRequestForEmail(), Details :" + ex.Message);
                    }
                }
                catch (Exception ex1)
                {
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Unexpected Exception occurred in InitiateTokenRequestForEmail(), Details :" + ex1.Message);
                }

            }
            catch (Exception ex)
            {
                // Errors outside HTTP handling, such as file-data encoding or URL failures, return
                // EXCEPTION.
                rc = PwdRstSvcStatus.EXCEPTION;
                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception occurred in InitiateTokenRequestForEmail(), Details:" + ex.Message);
            }
            finally
            {
                httpWebRequest = null;
            }
            return (int)rc;

        }

        /// <summary>



        /// Method to Validate the token received by the customer in email which is obtained from InitiateTokenRequestForEmail rest api call.



        /// </summary>



        /// <param name="token">token obtained in email by the cutomer, token can be used single time.</param>



        /// <param name="hashedEmail">hashedEmail correponding to the admin key</param>



        /// <param name="fileGUID">the intial guid of file which is fileGUID when file is created in tsaf validateAdminKey webcall,incase of sampledata it is companyguid</param>



        /// <param name="majorVersion">the majorVersion of the qbw file which is version of the file at the time fileGUID is set in tsaf valiadteAdminKey call</param>



        /// <returns>returns the status of the operation.</returns>



        public int ValidateToken(string token, string hashedEmail, string fileGUID, string majorVersion)
        {
            // Result codes here go beyond success and failure: a rejected token maps to USED or
            // INVALID from the server's message.
            PwdRstSvcStatus rc = PwdRstSvcStatus.FAILED;
            string requestURI = string.Format("{0}/v2/isTokenValid", url);
            HttpWebRequest httpWebRequest;
            try
            {
                string jsonDataForAdditionalInfo = EncodeFileInformation(fileGUID, majorVersion);
                httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(requestURI);
                httpWebRequest.Method = "POST";
                httpWebRequest.Timeout = TIMEOUT;
                httpWebRequest.Accept = "application/json";
                httpWebRequest.Headers.Add("transactionId", transId);
                httpWebRequest.Headers.Add("Authorization", simpleAuthToken);
                // No admin key or key type is sent; the body holds only the token, the hashed
                // email and the encoded file data.
                string data = SerializeRequestBody(new Dictionary<string, string>
                {
                    { "token", token },
                    { "hashedData", hashedEmail },
                    { "additionalInfo", jsonDataForAdditionalInfo }
                });
                byte[] postData = Encoding.UTF8.GetBytes(data);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.ContentLength = postData.Length;
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(postData, 0, postData.Length);
                requestStream.Close();
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    // Only 200 and 204 mean the token was accepted; any other status returned
                    // without an exception is logged as FAILED.
                    if (httpWebResponse.StatusCode == HttpStatusCode.NoContent || httpWebResponse.StatusCode == HttpStatusCode.OK)
                    {
                        rc = PwdRstSvcStatus.SUCCESS;
                        ManagedCommon.Utils.Tracing.TraceMessage.Info("TransId:" + transId + " ValidateToken() is successful.");
                    }
                    else
                    {
                        rc = PwdRstSvcStatus.FAILED;
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " ValidateToken(), Failed with status Code " + httpWebResponse.StatusCode.ToString());
                    }
                }
            }
            catch (WebException ex)
            {
                try
                {
                    HttpWebResponse webres = ((HttpWebResponse)ex.Response);
                    // WEB_EXCEPTION stays for statuses other than 499 and 500, for example 401 or
                    // 404, and for failures with no response.
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    if (webres != null)
                    {
                        string internalServerError = new StreamReader(webres.GetResponseStream()).ReadToEnd();
                        // A 499 or a 500 reply is parsed for a JSON message that tells the token
                        // states apart; other statuses are only logged.
                        if (webres.StatusCode.ToString() == STATUSFORINVALIDORUSEDTOKEN || webres.StatusCode == HttpStatusCode.InternalServerError)
                        {
                            // Bad JSON in the body throws into the inner catch, which returns
                            // WEB_EXCEPTION.
                            PwdRstSvcResponse pwdRstSvcResponse = new JavaScriptSerializer().Deserialize<PwdRstSvcResponse>(internalServerError);
                            if (pwdRstSvcResponse != null)
                            {
                                // The comparison is ordinal and case-sensitive: "used" gives USED,
                                // "invalid" gives INVALID, and anything else, including null or
                                // "Used", gives FAILED.
                                if (pwdRstSvcResponse.message == "used")
                                {
                                    rc = PwdRstSvcStatus.USED;
                                }
                                else if (pwdRstSvcResponse.message == "invalid")
                                {
                                    rc = PwdRstSvcStatus.INVALID;
                                }
                                else
                                {
                                    rc = PwdRstSvcStatus.FAILED;
                                }
                                // The two token states are traced at Info level, so only
                                // unexpected messages appear at Error level.
                                if (rc == PwdRstSvcStatus.USED || rc == PwdRstSvcStatus.INVALID)
                                {
                                    ManagedCommon.Utils.Tracing.TraceMessage.Info("TransId:" + transId + " ValidateToken(), Failed with error Code " + pwdRstSvcResponse.errorCode + " and error Message is " + pwdRstSvcResponse.message + "\n");
                                }
                                else
                                {
                                    ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " ValidateToken(), Failed with error Code " + pwdRstSvcResponse.errorCode + " and error Message is " + pwdRstSvcResponse.message + "\n");
                                }
                            }
                            else
                            {
                                // A null parse result keeps WEB_EXCEPTION, because rc is only
                                // changed inside the non-null branch.
                                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " ValidateToken() tokenValidationResponse is null  and error Message is " + ex.Message);
                            }
                            
                        }
                        else
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception:With Status Code " + webres.StatusCode.ToString() + " occurred in ValidateToken(), Details:" + internalServerError);
                        }
                    }
                    else
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception: Response is NULL in ValidateToken(), Details:" + ex.Message);
                    }
                    }
                catch (Exception ex1)
                {
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Unexpected Exception occurred in ValidateToken(), Details:" + ex1.Message);
                }

            }
            catch (Exception ex)
            {
                // Errors outside HTTP handling, such as file-data encoding or URL failures, return
                // EXCEPTION.
                rc = PwdRstSvcStatus.EXCEPTION;
                ManagedCommon.Utils.Tracing.TraceMessage.Error(transId + "Exception occurred in ValidateToken(), Details:" + ex.Message);
            }
            finally
            {
                httpWebRequest = null;
            }
            return (int)rc;

        }

        /// <summary>



        /// Method to validate the token and to get decrypted key if the token is valid



        /// </summary>



        /// <param name="token">token obtained in email by the cutomer, token can be used single time.</param>



        /// <param name="adminKey">encoded adminKey corresponding to the keytype as input during API call GetEmailsContentsList</param>



        /// <param name="hashedEmail">hashedEmailId corresponding to the admin key in question</param>



        /// <param name="fileGuid">the intial guid of file which is fileGUID when file is created in tsaf validateAdminKey webcall,incase of sampledata it is companyguid</param>



        /// <param name="majorVersion">the majorVersion of the qbw file which is version of the file at the time fileGUID is set in tsaf valiadteAdminKey call</param>



        /// <param name="password">returns the decrypted key.</param>



        /// <returns>returns the status of operation</returns>



        public int ValidateTokenAndDecryptKey(string token, string adminKey, string hashedEmail, string fileGuid, string majorVersion, ref string password)
        {
            // The one call that both checks the token and returns key material, which comes back
            // in the data property of the reply.
            string requestURI = string.Format("{0}/v2/getDecryptedKey", url);
            HttpWebRequest httpWebRequest;
            string jsonDataForAdditionalInfo = string.Empty;
            string serverDecryptedKey = string.Empty;
            // The output is cleared first, so every path that does not reach the success branch
            // hands back an empty string.
            password = "";
            PwdRstSvcStatus rc = PwdRstSvcStatus.FAILED;
            try
            {
                jsonDataForAdditionalInfo = EncodeFileInformation(fileGuid, majorVersion);
                httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(requestURI);
                httpWebRequest.Method = "POST";
                httpWebRequest.Timeout = TIMEOUT;
                httpWebRequest.Accept = "application/json";
                httpWebRequest.Headers.Add("transactionId", transId);
                httpWebRequest.Headers.Add("Authorization", simpleAuthToken);
                // adminKey is sent as given, so it must already be URL-encoded, as the key field
                // of a GetEmailsContentsList record is.
                string strPwdRstSvcRequest = SerializeRequestBody(new Dictionary<string, string>
                {
                    { "key", adminKey },
                    { "token", token },
                    { "additionalInfo", jsonDataForAdditionalInfo },
                    { "hashedData", hashedEmail }
                });
                byte[] postData = Encoding.UTF8.GetBytes(strPwdRstSvcRequest);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.ContentLength = postData.Length;
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(postData, 0, postData.Length);
                requestStream.Close();
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (StreamReader stream = new StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        var strDecryptedPwdRstSvcResponse = stream.ReadToEnd();
                        // The reply is a single JSON object; a reply without data leaves
                        // serverDecryptedKey null or empty and the method logs failure with
                        // FAILED.
                        PwdRstSvcResponse decryptPwdRstSvcResponse = new JavaScriptSerializer().Deserialize<PwdRstSvcResponse>(strDecryptedPwdRstSvcResponse);
                        serverDecryptedKey = decryptPwdRstSvcResponse.data;
                        if (!string.IsNullOrEmpty(serverDecryptedKey))
                        {
                            // Values longer than 45 characters keep only their second half, from
                            // Length / 2 on: a 90-character value yields characters 45 to 89, 45
                            // in all, and a 47-character value starts at index 23 and yields 24.
                            // Values of 45 characters or fewer are returned whole.
                            if (serverDecryptedKey.Length > 45)
                            {
                                int half = 2;
                                int indexAtHalf = serverDecryptedKey.Length / half;
                                password = serverDecryptedKey.Substring(indexAtHalf);
                            }
                            else
                            {
                                password = serverDecryptedKey;
                            }
                            // SUCCESS requires non-empty data, not just a 2xx status.
                            rc = PwdRstSvcStatus.SUCCESS;
                            ManagedCommon.Utils.Tracing.TraceMessage.Info("TransId:" + transId + " ValidateTokenAndDecryptKey() is successful.");
                        }
                        else
                        {
                            // A 2xx reply with empty data is still a failure; the HTTP status is
                            // logged because no server error code exists on this path.
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " ValidateTokenAndDecryptKey(), Failed with error Code " + httpWebResponse.StatusCode.ToString() + " as Decrypted Key was Empty");
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                try
                {
                    HttpWebResponse webres = ((HttpWebResponse)ex.Response);
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    if (webres != null)
                    {
                        string internalServerError = new StreamReader(webres.GetResponseStream()).ReadToEnd();
                        // Only a 500 is parsed for errorCode and message and gives FAILED; other
                        // statuses keep WEB_EXCEPTION and log the raw body.
                        if (webres.StatusCode == HttpStatusCode.InternalServerError)
                        {
                            rc = PwdRstSvcStatus.FAILED;
                            PwdRstSvcResponse pwdRstSvcResponse = new JavaScriptSerializer().Deserialize<PwdRstSvcResponse>(internalServerError);
                            if (pwdRstSvcResponse != null)
                            {
                                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " ValidateTokenAndDecryptKey(), Failed with error Code " + pwdRstSvcResponse.errorCode + " and error Message is " + pwdRstSvcResponse.message + "\n");
                            }
                            else
                            {
                                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId +" ValidateTokenAndDecryptKey(), tokenValidationResponse is null  and error Message is " + ex.Message);
                            }
                        }
                        else
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception:With Status Code " + webres.StatusCode.ToString() + " occurred in ValidateTokenAndDecryptKey() Details:" + internalServerError);
                        }
                    }
                    else
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception: Response is NULL in ValidateTokenAndDecryptKey(), Details:" + ex.Message);
                    }
                    }
                catch (Exception ex1)                                                                      
                {
                    // Reading or parsing the error body failed, so FAILED set for a 500 reverts to
                    // WEB_EXCEPTION.
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Unexpected Exception occurred in ValidateTokenAndDecryptKey(), Details:" + ex1.Message);
                }

            }
            catch (Exception ex)
            {
                // Errors outside HTTP handling, such as file-data encoding or URL failures, return
                // EXCEPTION, with password still empty.
                rc = PwdRstSvcStatus.EXCEPTION;
                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception occurred in ValidateTokenAndDecryptKey(), Details:" + ex.Message);
            }
            finally
            {
                httpWebRequest = null;
            }
            return (int)rc;

        }
        /// <summary>



        /// Method to update the status to database after using token for password/cacihandshakecode reset.



        /// </summary>



        /// <param name="token">token obtained in email by the cutomer, token can be used single time.</param>



        /// <param name="result">Result of the operation using the token</param>



        /// <param name="statusLog">log of the operation when token was used.</param>



        /// <returns>returns the status of the operation.</returns>



        public int UpdateRequest(string token, string result, string statusLog)
        {
            // The body carries only the token, the result and the log; no key, hashed email or
            // file data is sent.
            string requestURI = string.Format("{0}/v2/updateStatus", url);
            HttpWebRequest httpWebRequest;
            PwdRstSvcStatus rc = PwdRstSvcStatus.FAILED;
            try
            {
                httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(requestURI);
                httpWebRequest.Method = "POST";
                httpWebRequest.Timeout = TIMEOUT;
                httpWebRequest.Accept = "application/json";
                // The transaction id is appended before encoding: log "done" with id abc becomes
                // "done Transaction Id : abc", which HttpUtility.UrlEncode sends as
                // done+Transaction+Id+%3a+abc. Reassigning the parameter does not change the
                // caller's string.
                statusLog = string.Format("{0} Transaction Id : {1}",statusLog,transId);
                httpWebRequest.Headers.Add("transactionId", transId);
                httpWebRequest.Headers.Add("Authorization", simpleAuthToken);
                // Only statusLog is URL-encoded; token and result go into the JSON as given, with
                // null turned into an empty string.
                string data = SerializeRequestBody(new Dictionary<string, string>
                {
                    { "token", token },
                    { "result", result },
                    { "statusLog", HttpUtility.UrlEncode(statusLog) }
                });
                byte[] postData = Encoding.UTF8.GetBytes(data);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.ContentLength = postData.Length;
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(postData, 0, postData.Length);
                requestStream.Close();
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    // Only 200 and 204 count as a recorded update; any other status returned
                    // without an exception is logged and leaves FAILED.
                    if (httpWebResponse.StatusCode == HttpStatusCode.NoContent || httpWebResponse.StatusCode == HttpStatusCode.OK)
                    {
                        rc = PwdRstSvcStatus.SUCCESS;
                        ManagedCommon.Utils.Tracing.TraceMessage.Info("TransId:" + transId + " UpdateRequest() is successful.");
                    }
                    else
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + "UpdateRequest(): Failed to Update Solretec, Status Code is " + httpWebResponse.StatusCode.ToString());
                    }
                }
            }
            catch (WebException ex)
            {
                try
                {
                    HttpWebResponse webres = ((HttpWebResponse)ex.Response);
                    string internalServerError = ex.Message;
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    if (webres != null)
                    {
                        internalServerError = new StreamReader(webres.GetResponseStream()).ReadToEnd();
                        // Only a 500 is parsed for errorCode and message and gives FAILED; other
                        // statuses keep WEB_EXCEPTION and log the body as text.
                        if (webres.StatusCode == HttpStatusCode.InternalServerError)
                        {
                            rc = PwdRstSvcStatus.FAILED;
                            PwdRstSvcResponse pwdRstSvcResponse = new JavaScriptSerializer().Deserialize<PwdRstSvcResponse>(internalServerError);
                            if (pwdRstSvcResponse != null)
                            {
                                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " UpdateRequest(), Failed with error Code " + pwdRstSvcResponse.errorCode + " and error Message is " + pwdRstSvcResponse.message + "\n");
                            }
                            else
                            {
                                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " UpdateRequest(), tokenValidationResponse is null  and error Message is " + ex.Message);
                            }
                        }
                        else
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception:With Status Code " + webres.StatusCode.ToString() + " occurred in UpdateRequest(), Details:" + internalServerError);
                        }
                    }
                    else
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception: Response is NULL in UpdateRequest(), Details:" + ex.Message);
                    }

                    }
                catch (Exception ex1)
                {
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    ManagedCommon.Utils.Tracing.TraceMessage.Error(transId + "Unexpected Exception occurred in UpdateRequest(), Details:" + ex1.Message);
                }
                
            }
            catch (Exception ex)
            {
                // Errors outside HTTP handling, such as an invalid URL, return EXCEPTION.
                rc = PwdRstSvcStatus.EXCEPTION;
                ManagedCommon.Utils.Tracing.TraceMessage.Error(transId + "Exception in UpdateRequest(), Details:" + ex.Message);
            }
            finally
            {
                httpWebRequest = null;
            }
            return (int)rc;

        }

        /// <summary>



        /// Method to update the password/cacihandshakecode to database after the admin key is validaed successfully.



        /// </summary>



        /// <param name="adminKey">encoded adminKey corresponding to the emailId,it is UrlEncoded first and not normal encoded as we might get - special char from webcall while invoking.</param>



        /// <param name="oldPassword">last modified password by the admin key in qb.</param>



        /// <param name="newPassword">new password/cacihandshakecode of the customer.</param>



        /// <param name="fileGUID">the intial guid of file which is fileGUID when file is created in tsaf validateAdminKey webcall,incase of sampledata it is companyguid</param>



        /// <param name="majorVersion">the majorVersion of the qbw file which is version of the file at the time fileGUID is set in tsaf valiadteAdminKey call</param>



        /// <param name="encryptedKey">returns the encrypted key to be updated into the database.</param>



        /// <returns>returns the status of the operation.</returns>



        public int GetEncryptedKey(string adminKey, string oldPassword, string newPassword, string fileGUID, string majorVersion, ref string encryptedKey)
        {
            string requestURI;
            HttpWebRequest httpWebRequest;
            // When the static token or id is empty, both AppDomain slots are read and each field
            // is filled only if it is empty, so a value already present is kept. url has no such
            // fallback and holds the built-in default if SetUrlTidAndToken never ran.
            if(string.IsNullOrEmpty(simpleAuthToken) || string.IsNullOrEmpty(transId))
            {
                AppDomain ad = AppDomain.CurrentDomain;
                // The as cast yields null for a missing slot or a non-string value, so the field
                // can remain null after this block.
                string tempPRTPassword = ad.GetData(TOKENFOREXTERNALPRT) as string;
                string tempPRTPTransId = ad.GetData(TIDFOREXTERNALPRT) as string;
                if (string.IsNullOrEmpty(simpleAuthToken))
                {
                    simpleAuthToken = tempPRTPassword;
                }
                if(string.IsNullOrEmpty(transId))
                {
                    transId = tempPRTPTransId;
                }
            }
            requestURI = string.Format("{0}/v2/getEncryptedKey", url);
            // Output cleared first, so every non-success path returns an empty string.
            encryptedKey = "";
            PwdRstSvcStatus rc = PwdRstSvcStatus.FAILED;
            try
            {
                // Encoded inside the try block, so a failure in the file-data serializer returns
                // EXCEPTION.
                string jsonDataForAdditionalInfo = EncodeFileInformation(fileGUID, majorVersion);
                httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(requestURI);
                httpWebRequest.Method = "POST";
                httpWebRequest.Timeout = TIMEOUT;
                httpWebRequest.Accept = "application/json";
                httpWebRequest.Headers.Add("transactionId", transId);
                httpWebRequest.Headers.Add("Authorization", simpleAuthToken);
                // This method URL-encodes the raw admin key itself, so callers pass it unencoded,
                // unlike the token methods that take an already encoded key.
                string strPwdRstSvcRequest = SerializeRequestBody(new Dictionary<string, string>
                {
                    { "key", HttpUtility.UrlEncode(adminKey) },
                    { "oldData", oldPassword },
                    { "newData", newPassword },
                    { "additionalInfo", jsonDataForAdditionalInfo }
                });
                byte[] postData = Encoding.UTF8.GetBytes(strPwdRstSvcRequest);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.ContentLength = postData.Length;
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(postData, 0, postData.Length);
                requestStream.Close();
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        var encryptedPwdRstSvcResponse = streamReader.ReadToEnd();
                        PwdRstSvcResponse encryptPwdRstSvcResponse = new JavaScriptSerializer().Deserialize<PwdRstSvcResponse>(encryptedPwdRstSvcResponse);
                        // A reply whose data is null or empty is logged as failure with FAILED;
                        // SUCCESS needs a non-empty value.
                        if (!string.IsNullOrEmpty(encryptPwdRstSvcResponse.data))
                        {
                            // UrlDecode turns %2b back into + but also turns a literal + into a
                            // space, so "a%2bb" becomes "a+b" while "a+b" becomes "a b".
                            encryptedKey = HttpUtility.UrlDecode(encryptPwdRstSvcResponse.data);
                            rc = PwdRstSvcStatus.SUCCESS;
                            ManagedCommon.Utils.Tracing.TraceMessage.Info("TransId:" + transId + " GetEncryptedKey() is successful.");
                        }
                        else
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " GetEncryptedKey(), Failed with error Code " + httpWebResponse.StatusCode.ToString() + " as Encrypted Key was Empty");
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                try
                {
                    HttpWebResponse webres = ((HttpWebResponse)ex.Response);
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    if (webres != null)
                    {
                        string internalServerError = new StreamReader(webres.GetResponseStream()).ReadToEnd();
                        // Only a 500 is parsed for errorCode and message and gives FAILED; other
                        // statuses keep WEB_EXCEPTION and log the raw body.
                        if (webres.StatusCode == HttpStatusCode.InternalServerError)
                        {
                            rc = PwdRstSvcStatus.FAILED;
                            PwdRstSvcResponse pwdRstSvcResponse = new JavaScriptSerializer().Deserialize<PwdRstSvcResponse>(internalServerError);
                            if (pwdRstSvcResponse != null)
                            {
                                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " GetEncryptedKey(), Failed with error Code " + pwdRstSvcResponse.errorCode + " and error Message is " + pwdRstSvcResponse.message + "\n");
                            }
                            else
                            {
                                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " GetEncryptedKey(), encryptedKeyResponse is null  and error Message is " + ex.Message);
                            }
                            
                        }
                        else
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception: With Status Code " + webres.StatusCode.ToString() + "occurred in GetEncryptedKey(), Details:" + internalServerError);
                        }
                    }
                    else
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception: Response is NULL in GetEncryptedKey(), Details:" + ex.Message);
                    }
                }
                catch (Exception ex1)                                                                                             
                {
                    // Reading or parsing the error body failed, so FAILED set for a 500 reverts to
                    // WEB_EXCEPTION.
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Unexpected Exception occurred in GetEncryptedKey(), Details:" + ex1.Message);
                }
            }
            catch (Exception ex)
            {
                rc = PwdRstSvcStatus.EXCEPTION;
                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception occurred in GetEncryptedKey(), Details:" + ex.Message);
            }
            finally
            {
                httpWebRequest = null;
            }
            return (int)rc;

        }

        /// <summary>
        /// Client is passing the setCACIHandshakeCode Challenge key and is determining if the secondaryCACI is a valid key with an email that the Admin would have.
        /// If the emailAddress is null then we send token to the emailId which is fetched based on the keyType.
        /// If the emailAddress is not null then we check if the emailId passed by the user corresponds to any of the keys hashed emailId and the keyType as sbo or accountant which are not the input for the api.
        /// If it doesnot match then  fail with error code.
        /// If it matches then its a valid scenario and we will trigger the flow to send email.
        /// </summary>
        /// <param name="sboAdminKey">Admin key of the SBO</param>
        /// <param name="accountantAdminKey">Admin key of the accountant</param>
        /// <param name="backupAdminKey">Backup admin key</param>
        /// <param name="emailId">User given emailId which is his secondaryCACEmailAddress.</param>
        /// <param name="fileGUID">FileGUID which is  guid of the file/org</param>
        /// <param name="majorVersion">majorversion identifier of the qbw file version</param>
        /// <param name="secondaryCACIEmailContents">Email contents corresponding to the secondaryCACEmailAddress that needs to be sent the token.</param>
        /// <returns>returns the status of the operation.</returns>
        public int ValidateSecondaryCACIEmailAndSendToken(string sboAdminKey, string accountantAdminKey, string backupAdminKey, string emailId,
            string fileGUID, string majorVersion, ref string secondaryCACIEmailContents)
        {
            // Follows the same request pattern as GetEmailsContentsList, but each argument has a
            // fixed key type, an emailId is added for the service to check, and the reply is one
            // object, not an array.
            PwdRstSvcStatus rc = PwdRstSvcStatus.FAILED;
            string requestURI = string.Format("{0}/v2/fetchEmailAndSendToken", url);
            // Encoded before the try block, so an exception from the file-data serializer leaves
            // the method instead of becoming a status code.
            string jsonDataForAdditionalInfo = EncodeFileInformation(fileGUID, majorVersion);
            // Output cleared first, so a failed call returns an empty string.
            secondaryCACIEmailContents = "";
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(requestURI);
                httpWebRequest.Method = "POST";
                httpWebRequest.Timeout = TIMEOUT;
                httpWebRequest.Accept = "application/json";
                httpWebRequest.Headers.Add("transactionId", transId);
                httpWebRequest.Headers.Add("Authorization", simpleAuthToken);
                EmailRequest emailRequest = new EmailRequest();
                emailRequest.additionalInfo = jsonDataForAdditionalInfo;
                List<AdminKeys> adminKeys = new List<AdminKeys>();
                // Each key is tied to its own type with no primary and secondary swap; empty keys
                // are left out and a null key throws on Length.
                if (sboAdminKey.Length > 0)
                {
                    adminKeys.Add(new AdminKeys(HttpUtility.UrlEncode(sboAdminKey), SBOADMINKEYIDENTIFIER));
                }
                if (accountantAdminKey.Length > 0)
                {
                    adminKeys.Add(new AdminKeys(HttpUtility.UrlEncode(accountantAdminKey), ACCOUNTANTADMINKEYIDENTIFIER));
                }
                if (backupAdminKey.Length > 0)
                {
                    adminKeys.Add(new AdminKeys(HttpUtility.UrlEncode(backupAdminKey), BACKUPADMINKEYIDENTIFIER));
                }
               
                // emailId is sent as given; a null value is written into the JSON as null.
                emailRequest.emailId = emailId;
                emailRequest.adminKeys = adminKeys;

                var serialized = new JavaScriptSerializer().Serialize(emailRequest);
                byte[] postData = Encoding.UTF8.GetBytes(serialized);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.ContentLength = postData.Length;
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(postData, 0, postData.Length);
                requestStream.Close();
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        var responseContent = streamReader.ReadToEnd();
                        // One EmailContents object is expected, and a good reply has neither
                        // message nor errorCode.
                        EmailContents emailResponse = new JavaScriptSerializer().Deserialize<EmailContents>(responseContent);
                        if ((emailResponse.message == null) && (emailResponse.errorCode == null))
                        {
                            // keyType chooses which caller key is echoed back URL-encoded; an
                            // unknown type leaves key as deserialized from the reply.
                            if(SBOADMINKEYIDENTIFIER == emailResponse.keyType)
                            {
                                emailResponse.key = HttpUtility.UrlEncode(sboAdminKey);
                            }
                            else if(ACCOUNTANTADMINKEYIDENTIFIER == emailResponse.keyType)
                            {
                                emailResponse.key = HttpUtility.UrlEncode(accountantAdminKey);
                            }
                            else if(BACKUPADMINKEYIDENTIFIER == emailResponse.keyType)
                            {
                                emailResponse.key = HttpUtility.UrlEncode(backupAdminKey);
                            }
                            // Produces at most one record in the same
                            // maskedEmail,hashedData,key,keyType; layout as GetEmailsContentsList,
                            // so one parser serves both outputs.
                            secondaryCACIEmailContents = secondaryCACIEmailContents + string.Format("{0},{1},{2},{3};", emailResponse.maskedEmail, emailResponse.hashedData, emailResponse.key, emailResponse.keyType);

                            rc = PwdRstSvcStatus.SUCCESS;
                            ManagedCommon.Utils.Tracing.TraceMessage.Info("TransId:" + transId + " ValidateSecondaryCACIEmailAndSendToken() is successful.");
                        }
                        else
                        {
                            // A reply that carries an error keeps FAILED and returns an empty
                            // string.
                            ManagedCommon.Utils.Tracing.TraceMessage.Error(transId + "keyType "+ emailResponse.keyType +" in ValidateSecondaryCACIEmailAndSendToken(), Failed with error Code " + emailResponse.errorCode + " and error Message is " + emailResponse.message);
                        }
                    }

                }
            }
            catch (WebException ex)
            {
                try
                {
                    HttpWebResponse webres = ((HttpWebResponse)ex.Response);
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    if (webres != null)
                    {
                        string returnResponse = string.Empty;
                        // A 404 is parsed like a 500 as one EmailContents error object, and both
                        // give FAILED; any other status keeps WEB_EXCEPTION.
                        if (webres.StatusCode == HttpStatusCode.InternalServerError || webres.StatusCode == HttpStatusCode.NotFound)
                        {
                            rc = PwdRstSvcStatus.FAILED;
                            using (StreamReader streamReader = new StreamReader(webres.GetResponseStream()))
                            {
                                var responseContent = streamReader.ReadToEnd();
                                EmailContents emailResponse = new JavaScriptSerializer().Deserialize<EmailContents>(responseContent);
                                if (emailResponse != null)
                                {
                                    returnResponse = "TransId:" + transId + " ValidateSecondaryCACIEmailAndSendToken(), Failed with error Code " + emailResponse.errorCode + " and error Message is " + emailResponse.message + "\n";
                                }
                                else
                                {
                                    // A null parse result is recorded as a fixed note so the trace
                                    // line below still has details.
                                    returnResponse = "emailContents  is null";
                                }
                                
                            }
                            if(webres.StatusCode == HttpStatusCode.NotFound) // If we do not find any keytype which has emailId we should check primary and we should not sent email.
                            {
                                ManagedCommon.Utils.Tracing.TraceMessage.Info("TransId:" + transId + " Exception occurred in ValidateSecondaryCACIEmailAndSendToken(), Details:" + returnResponse);
                            }
                            else
                            {
                                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception occurred in ValidateSecondaryCACIEmailAndSendToken(), Details:" + returnResponse);
                            }
                            
                        }
                        else
                        {
                            // Bodies of other statuses are logged as plain text without JSON
                            // parsing.
                            returnResponse = new StreamReader(webres.GetResponseStream()).ReadToEnd();
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception:With Status Code " + webres.StatusCode.ToString() + "occurred in ValidateSecondaryCACIEmailAndSendToken(), Details:" + returnResponse);
                        }
                    }
                    else
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception: Response is NULL in ValidateSecondaryCACIEmailAndSendToken(), Details:" + ex.Message);
                    }
                }
                catch (Exception ex1)
                {
                    // Reading or parsing the error body failed, so FAILED set for a 404 or 500
                    // reverts to WEB_EXCEPTION.
                    rc = PwdRstSvcStatus.WEB_EXCEPTION;
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Unexpected Exception occurred in ValidateSecondaryCACIEmailAndSendToken(), Details:" + ex1.Message);
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("TransId:" + transId + " Exception occurred in ValidateSecondaryCACIEmailAndSendToken(), Details:" + ex.Message);
            }
            finally
            {
            }
            return (int)rc;
        }
    }
}
