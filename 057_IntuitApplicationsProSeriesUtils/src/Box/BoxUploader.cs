/*
 * Uploads a local file to a remote file service in three HTTP steps that must run in order. A
 * form-response POST returns an upload token, an OPTIONS request with that token as bearer returns
 * an upload URL, and a multipart POST to that URL sends the file. UploadFileToBox drives the
 * steps, stops with false at the first missing config, file, token or URL, and turns any exception
 * into a logged false. The target name is timestamped before any request, so every step uses the
 * same name. The nested JsonSerializer adapts Newtonsoft.Json to RestSharp's ISerializer for the
 * first request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Intuit.Applications.ProSeries.UtilsLog;
using RestSharp;
using RestSharp.Serializers;
using Newtonsoft.Json;
using System.Net;
using Newtonsoft.Json.Serialization;

namespace Intuit.Applications.ProSeries.Utils.Box
{
    public class BoxUploader
    {
        private static readonly ILogWrapper _Logger =
            new LogWrapper(typeof(BoxUploader).FullName);

        /// <summary>
        /// Read once when the type initializes, so a later change to the environment variable is
        /// not seen by this process. A fixed host is used when the variable is unset.
        /// </summary>
        private static readonly string _IntuitBoxUrl = Environment.GetEnvironmentVariable("INTUIT_BOX_URL") ?? "https://tenant.box.example";

        #region API

        public bool UploadFileToBox(string configJson, string filePath, string boxFileName = null)
        {
            try
            {
                // A null or empty string, or JSON that fails to deserialize, gives null here and a
                // warning.
                BoxUploadConfiguration request = GetBoxUploadConfiguration(configJson);
                if (request == null)
                {
                    _Logger.Warn("Invalid box config json: " + configJson);
                    return false;
                }

                // Also null when the path is empty or malformed, or when no file exists there.
                FileInfo fileInfo = GetFileInfo(filePath);
                if (fileInfo == null)
                {
                    _Logger.Warn("Failed to get file info for " + filePath);
                    return false;
                }

                // For example, C:\in\a.pdf with no name given uploads as a.pdf plus the timestamp.
                if (string.IsNullOrEmpty(boxFileName))
                {
                    // default to the input file name if box file name not specified.
                    boxFileName = Path.GetFileName(filePath);
                }

                boxFileName = AppendTimestampToFilename(boxFileName);

                // The size sent to the service is the file's length at this moment. UploadFile
                // reads the bytes again later.
                string authToken = GetAuthToken(request, boxFileName, fileInfo.Length);
                if (authToken == null)
                {
                    return false;
                }

                string uploadUrl = GetUploadUrl(request, boxFileName, fileInfo.Length, authToken);
                if (uploadUrl == null)
                {
                    return false;
                }

                return UploadFile(request, boxFileName, filePath, authToken, uploadUrl);
            }
            catch(Exception ex)
            {
                _Logger.Error($"Failed to upload {filePath} to box", ex);
                return false;
            }
        }

        private BoxUploadConfiguration GetBoxUploadConfiguration(string configJson)
        {
            if (string.IsNullOrEmpty(configJson))
            {
                return null;
            }

            // Parse errors are swallowed and reported as null.
            try
            {
                return JsonConvert.DeserializeObject<BoxUploadConfiguration>(configJson);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        private FileInfo GetFileInfo(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            try
            {
                // The FileInfo constructor throws for malformed paths, which the catch turns into
                // null. A directory path gives Exists false.
                var fileInfo = new FileInfo(filePath);
                if (!fileInfo.Exists)
                {
                    return null;
                }

                return fileInfo;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Inserts a hyphen and a local-time stamp before the extension: "logs\run.txt" becomes
        /// "logs\run-&lt;stamp&gt;.txt" and "a.pdf" becomes "a-&lt;stamp&gt;.pdf". FFF drops
        /// trailing zeros, so the stamp is 14 to 17 digits. Two calls in the same millisecond give
        /// the same name.
        /// </summary>
        internal string AppendTimestampToFilename(string fileName)
        {
            // generates a timestamp of the format "yyyyMMddHHmmssFFF" (year/month/day hour:minute:second:millisecond)
            DateTime time = DateTime.Now;
            string timestamp = time.ToString("yyyyMMddHHmmssFFF");

            // Add the timestamp to the new box file name to ensure it is unqiue.
            var fileDir = Path.GetDirectoryName(fileName);
            var fileNameNoExtension = Path.GetFileNameWithoutExtension(fileName);
            var fileExtension = Path.GetExtension(fileName);

            // The directory part comes back without a trailing separator, so one backslash is
            // added back. A bare file name has an empty directory and gets none.
            if (fileDir.Length > 0)
            {
                fileDir += @"\";
            }

            return $"{fileDir}{fileNameNoExtension}-{timestamp}{fileExtension}";
        }

        private string GetAuthToken(BoxUploadConfiguration config, string fileName, long fileSize)
        {
            // A new client is created on each call. The form fields carry the request URL, form
            // version and parent folder from the config, plus the timestamped name and the size.
            var client = new RestClient(_IntuitBoxUrl);

            var request = new RestRequest(Method.POST);
            request.Resource = "app-api/file-request-web/public/form-response";
            // JsonSerializer resolves here to the class below, not Newtonsoft's, because types in
            // the enclosing namespace take precedence over types imported by using.
            request.JsonSerializer = new JsonSerializer();
            request.AddJsonBody(
                new BoxFormRequest
                {
                    fileRequestURL = config.RequestUrl,
                    formVersionId = config.RequestFormVersionId,
                    values = new Values
                    {
                        Element0 = new Element0
                        {
                            type = "files",
                            data = new List<Datum>
                            {
                                new Datum { local_path = fileName, size = fileSize }
                            }
                        },
                        folder = new Folder { type = "folder", id = config.ParentFolderId }
                    }
                }
            );

            // The body is deserialized as dynamic, so the token is read by key. A success response
            // with no body counts as failure.
            var response = client.Execute<dynamic>(request);
            if (response.IsSuccessful && response.Data != null)
            {
                return response.Data["uploadToken"];
            }

            _Logger.Warn($"Failed to get auth token w/ status: {response.StatusCode} Message: {response.ErrorMessage}");
            return null;
        }

        private string GetUploadUrl(BoxUploadConfiguration config, string fileName, long fileSize, string authToken)
        {
            var client = new RestClient(_IntuitBoxUrl);

            var request = new RestRequest( Method.OPTIONS );
            request.Resource = "api/2.1/files/content";
            // The token from GetAuthToken is sent as a bearer header. The body repeats the name,
            // the parent folder and the size.
            request.AddHeader("Authorization", "Bearer " + authToken);
            request.AddJsonBody(new BoxFile { name = fileName, parent = new BoxParent { id = config.ParentFolderId }, size = fileSize });

            var response = client.Execute<dynamic>(request);
            if (response.IsSuccessful && response.Data != null)
            {
                // This URL becomes the client base in UploadFile.
                return response.Data["upload_url"];
            }

            _Logger.Warn($"Failed to get upload URL w/ status: {response.StatusCode} Message: {response.ErrorMessage}");
            return null;
        }

        private bool UploadFile(BoxUploadConfiguration config, string fileName, string filePath, string authToken, string uploadUrl)
        {
            // The base URL is the full upload URL, so the request sets no resource path.
            var client = new RestClient(uploadUrl);

            var request = new RestRequest(Method.POST);
            // Forces multipart even though the attributes are added as a body parameter.
            request.AlwaysMultipartFormData = true;
            request.AddHeader("Authorization", "Bearer " + authToken);

            // size is not set here, so default Newtonsoft settings write it as 0.
            string fileAttributes = JsonConvert.SerializeObject(new BoxFile { name = fileName, parent = new BoxParent { id = config.ParentFolderId } });
            request.AddParameter("attributes", fileAttributes, ParameterType.RequestBody);

            // default content type is application/octet-stream to guarantee inspection for viruses, etc.
            request.AddFileBytes("file", File.ReadAllBytes(filePath), fileName);

            var response = client.Execute(request);
            // A non-success status or a transport failure shows up as false rather than as an
            // exception.
            return response.IsSuccessful;
        }

        /// <summary>
        /// The lowercase property names carry straight through as the serialized JSON field names.
        /// </summary>
        private class BoxFile
        {
            public string name { get; set; }
            public BoxParent parent { get; set; }

            public long size { get; set; }
        }

        private class BoxParent
        {
            public string id { get; set; }
        }
        #endregion API
    }

    /// <summary>
    /// A RestSharp ISerializer backed by a Newtonsoft serializer. It writes indented output with
    /// double-quoted strings.
    /// </summary>
    public class JsonSerializer : ISerializer
    {
        private readonly Newtonsoft.Json.JsonSerializer _serializer;

        public JsonSerializer()
        {
            ContentType = "application/json";
            // These settings ignore unknown members on read and write null and default values, so
            // every field of the request objects appears in the body.
            _serializer = new Newtonsoft.Json.JsonSerializer
            {
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Include,
                DefaultValueHandling = DefaultValueHandling.Include
            };
        }

        /// <summary>
        /// Uses the given serializer as is. ContentType is still set to JSON.
        /// </summary>
        public JsonSerializer(Newtonsoft.Json.JsonSerializer serializer)
        {
            ContentType = "application/json";
            _serializer = serializer;
        }

        public string Serialize(object obj)
        {
            using (var stringWriter = new StringWriter())
            {
                using (var jsonTextWriter = new JsonTextWriter(stringWriter))
                {
                    jsonTextWriter.Formatting = Newtonsoft.Json.Formatting.Indented;
                    jsonTextWriter.QuoteChar = '"';

                    _serializer.Serialize(jsonTextWriter, obj);

                    var result = stringWriter.ToString();
                    return result;
                }
            }
        }

        /// <summary>
        /// DateFormat, RootElement and Namespace are only stored; Serialize never reads them.
        /// </summary>
        public string DateFormat { get; set; }

        public string RootElement { get; set; }

        public string Namespace { get; set; }

        public string ContentType { get; set; }
    }
}
