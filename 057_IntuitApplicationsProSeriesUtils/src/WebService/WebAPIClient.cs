using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Intuit.Applications.ProSeries.Utils.WebService
{
    /// <summary>
    /// Holds one HttpClient per instance. Results from the void methods are read back later through
    /// GetServiceResponseObject.
    /// </summary>
    public class WebAPIClient
    {

        private HttpClient _Client;
        private object _ServiceResponseObject;

        /// <summary>
        /// default constructor
        /// </summary>
        public WebAPIClient()
        {
            _Client = new HttpClient();
            _ServiceResponseObject = null;
        }

        /// <summary>
        /// constructor that takes a dictionary of key value pairs to define headers to be added to the HTTPClient object
        /// </summary>
        /// <param name="headerDictionary"></param>
        public WebAPIClient(System.Collections.Generic.Dictionary<string, string> headerDictionary)
        {

            _Client = new HttpClient();
            _ServiceResponseObject = null;

            //set default content type as json content type
            _Client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            //iterate over the dictionary to add the headers
            foreach (System.Collections.Generic.KeyValuePair<string, string> keyValuePair in headerDictionary)
            {
                // Adding a header the client already has, or an invalid header name, throws here
                // during construction.
                _Client.DefaultRequestHeaders.Add(keyValuePair.Key, keyValuePair.Value);
            }

        }


        /// <summary>
        /// Makes a client post request using json format
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="K"></typeparam>
        /// <param name="requestUri"></param>
        /// <param name="dtoObject"></param>
        public void PostJSONRequest<T, K>(Uri requestUri, T dtoObject)
        {
            try
            {
                HttpResponseMessage response = Task.Run(() => _Client.PostAsJsonAsync(requestUri, dtoObject)).Result;

                if (!response.IsSuccessStatusCode)
                {
                    K errorResult = Task.Run(() => response.Content.ReadAsAsync<K>()).Result;
                    _ServiceResponseObject = errorResult;
                }
                else
                {
                    T result = Task.Run(() => response.Content.ReadAsAsync<T>()).Result;
                    _ServiceResponseObject = result;
                }
            }
            catch (System.AggregateException aEx)
            {
                _ServiceResponseObject = Activator.CreateInstance(typeof(K));
            }
            catch (Exception ex)
            {
                _ServiceResponseObject = Activator.CreateInstance(typeof(K));
            }
        }

        /// <summary>
        /// Returns only whether the status was a success. Network or serialisation errors give
        /// false.
        /// </summary>
        public async Task<bool> PostJSONRequestAsync<TransmitObj>(Uri requestUri, TransmitObj dtoObject)
        {
            try
            {
                HttpResponseMessage response = await _Client.PostAsJsonAsync(requestUri, dtoObject);
                return response.IsSuccessStatusCode;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Makes a client get request using the json content type.
        /// The caller should specify any additional headers required in the HTTPClient object
        /// </summary>
        /// <typeparam name="T">return object type</typeparam>
        /// <param name="requestUri">string of the rest request</param>
        /// <returns></returns>
        public void GetJSONRequest<T, K>(Uri requestUri)
        {
            try
            {
                HttpResponseMessage response = Task.Run(() => _Client.GetAsync(requestUri)).Result;

                if (!response.IsSuccessStatusCode)
                {
                    K errorResult = Task.Run(() => response.Content.ReadAsAsync<K>()).Result;
                    _ServiceResponseObject = errorResult;
                }
                else
                {
                    var result = Task.Run(() => response.Content.ReadAsAsync<T>()).Result;
                    _ServiceResponseObject = result;
                }
            }
            catch (System.AggregateException aEx)
            {
                _ServiceResponseObject = Activator.CreateInstance(typeof(K));
            }
            catch (Exception ex)
            {
                _ServiceResponseObject = Activator.CreateInstance(typeof(K));
            }
        }

        /// <summary>
        /// Method returns the service response object
        /// </summary>
        /// <returns></returns>
        public virtual object GetServiceResponseObject()
        {
            return _ServiceResponseObject;
        }
    }
}
