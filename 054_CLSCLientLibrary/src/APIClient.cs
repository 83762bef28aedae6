/*
 * Holds one client's name, API key, request header name, header value template and gateway URL.
 * All five are fixed at construction and exposed only through read-only properties. The header
 * value is a template: its {APIKey} placeholder is filled in from the key when the property is
 * read, so the request classes get a value ready to send.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace CLSCLientLibrary {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    internal class APIClient {
        
        /// <summary>
        /// The API key replaces this placeholder text in RequestHeaderValue. Matching is exact and
        /// case-sensitive, because string.Replace compares ordinally.
        /// </summary>
        private const string ApiKeyConst = "{APIKey}";

        private string name;
        
        private string apiKey;

        private string requestHeader;

        private string requestHeaderValue;

        private string apiGatewayUrl;

        public APIClient(string clientName, string clientKey, string header, string headerValue, string url)
        { 
            name = clientName;
            apiKey = clientKey;
            requestHeader = header;
            requestHeaderValue = headerValue;
            apiGatewayUrl = url;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name
        {
            get
            {
                return name;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ApiKey
        {
            get
            {
                return apiKey;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RequestHeader
        {
            get
            {
                return requestHeader;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RequestHeaderValue
        {
            get
            {
                // A null or empty key yields an empty value rather than the raw template, and the
                // gateway request treats that empty value as an error. Every occurrence of the
                // placeholder is replaced: for example, the template "Bearer {APIKey}" with key
                // "abc" gives "Bearer abc".
                if (!string.IsNullOrEmpty(apiKey))
                {
                    return requestHeaderValue.Replace(ApiKeyConst, apiKey);
                }

                return string.Empty;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ApiGatewayUrl
        {
            get
            {
                return apiGatewayUrl;
            }
        }
    }
}
