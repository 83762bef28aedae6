using System;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using ManagedCommon.Utils;

namespace FDTFileUpload.FDTRequest
{
    /// <summary>
    /// SOAP client of the support case service (FDTRequest.asmx): CreateRecord files the uploaded company file
    /// and the customer's details and answers the case id. [QBFD] FDTServiceUrl of the host settings, when set,
    /// is the address the requests go to (the service of the site in use).
    /// </summary>
    [WebServiceBinding(Name = "FDTRequestSoap", Namespace = "http://tempuri.org/")]
    public class FDTRequest : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://tempuri.org/CreateRecord", RequestNamespace = "http://tempuri.org/",
            ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal,
            ParameterStyle = SoapParameterStyle.Wrapped)]
        public string CreateRecord(DSRecord record)
        {
            return (string)Invoke("CreateRecord", new object[] { record })[0];
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            string configured = HostSettings.Read("QBFD", "FDTServiceUrl");
            return base.GetWebRequest(string.IsNullOrEmpty(configured) ? uri : new Uri(configured));
        }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class DSRecord
    {
        public string SessionId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string FileName { get; set; }
        public string FileSize { get; set; }
        public string FileVersion { get; set; }
        public string FileReleaseNumber { get; set; }
        public string SKU { get; set; }
        public string DBVersion { get; set; }
        public string FileGUID { get; set; }
        public string ErrorString { get; set; }
        public string CRIS_CaseID { get; set; }
    }
}
