/*
 * Carries a queued task to its handler and lets the handler make REST calls. The handler gets an
 * ITask holding its row, builds a request with GetRequestModel, and sets the URI, method and body.
 * It then passes the request to RESTApiWrapper, which sends it and returns the status and body in
 * a RESTResponseModel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace TaskQueue.PTQTaskFactory
{
    /// <summary>A queued task handed to its handler, with its row.</summary>
    public interface ITask
    {
        PTQModel.tq_task_queue tqTaskObject { get; set; }
    }

    /// <summary>How a task's REST call is signed: not at all, or with the payments ticket of the signed-in user.</summary>
    public enum SERVICE_AUTHORIZATION
    {
        NONE = 0,
        ENV_BASED = 1,
    }

    public class RESTRequestModel
    {
        public string BaseURI { get; set; }
        public string Method { get; set; }
        public string Accept { get; set; }
        public string ContentType { get; set; }
        public string Body { get; set; }
        public Dictionary<string, string> RequestHeaders { get; private set; }
        public SERVICE_AUTHORIZATION Authorization { get; set; }

        public static RESTRequestModel GetRequestModel(SERVICE_AUTHORIZATION authorization)
        {
            // Defaults to a JSON content type and an empty header dictionary; callers add headers
            // to this dictionary, since it cannot be replaced from outside.
            return new RESTRequestModel { Authorization = authorization, ContentType = "application/json", RequestHeaders = new Dictionary<string, string>() };
        }
    }

    public class RESTResponseModel
    {
        public int StatusCode { get; set; }
        public string Body { get; set; }
    }

    /// <summary>Sends a task's request and returns the status and body (an HTTP error status too; 0 when no answer came).</summary>
    public class RESTApiWrapper
    {
        public RESTResponseModel GetRESTResponse(ref RESTRequestModel request)
        {
            var response = new RESTResponseModel();
            try
            {
                var web = (HttpWebRequest)WebRequest.Create(request.BaseURI);
                web.Method = request.Method;
                web.Accept = request.Accept;
                // Headers that HttpWebRequest keeps in properties, such as Accept or Content-Type,
                // throw ArgumentException here, which escapes because only WebException is caught.
                foreach (var header in request.RequestHeaders)
                {
                    web.Headers[header.Key] = header.Value;
                }
                // Set after the custom headers, so it replaces any Authorization among them; with
                // no ticket the request goes out unsigned.
                if (request.Authorization == SERVICE_AUTHORIZATION.ENV_BASED && QBProxy.Instance.IsUserSignedinToPayments(false))
                {
                    web.Headers[HttpRequestHeader.Authorization] = "Intuit_IAM_Authentication intuit_token=" + QBProxy.Instance.PaymentsTicket;
                }
                // A null body sends no content and leaves ContentType unused.
                if (request.Body != null)
                {
                    byte[] body = Encoding.UTF8.GetBytes(request.Body);
                    web.ContentType = request.ContentType;
                    using (Stream stream = web.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }
                }
                // An error status throws WebException; the catch reads that response so callers
                // still see its code and body.
                using (var answer = (HttpWebResponse)web.GetResponse())
                {
                    Read(answer, response);
                }
            }
            catch (WebException e)
            {
                // A timeout or name failure brings no response, leaving StatusCode 0 and Body
                // null.
                if (e.Response is HttpWebResponse)
                {
                    Read((HttpWebResponse)e.Response, response);
                }
                ManagedCommon.Utils.Tracing.TraceMessage.Error("REST call failed: " + e.Message);
            }
            return response;
        }

        private static void Read(HttpWebResponse answer, RESTResponseModel response)
        {
            response.StatusCode = (int)answer.StatusCode;
            using (var reader = new StreamReader(answer.GetResponseStream()))
            {
                response.Body = reader.ReadToEnd();
            }
        }
    }
}
