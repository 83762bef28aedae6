using System;
using System.Xml;

namespace CLSCLientLibrary
{
    /// <summary>
    /// The client settings a web request sends with. From a CLS library config file, the first
    /// APIClient element gives them:
    /// &lt;CLSLibraryConfig&gt;&lt;APIClient&gt;&lt;Name/&gt;&lt;ApiKey/&gt;&lt;RequestHeader/&gt;&lt;RequestHeaderValue/&gt;&lt;ApiGatewayUrl/&gt;&lt;/APIClient&gt;&lt;/CLSLibraryConfig&gt;
    /// From a service URL, only the URL is set.
    /// </summary>
    internal class Configuration
    {
        public Configuration(string configurationFilepath)
        {
            ConfigurationFilepath = configurationFilepath;

            XmlDocument document = new XmlDocument();
            document.Load(configurationFilepath);
            XmlNode client = document.SelectSingleNode("//APIClient");

            Client = new APIClient(GetValue(client, "Name"), GetValue(client, "ApiKey"), GetValue(client, "RequestHeader"),
                GetValue(client, "RequestHeaderValue"), GetValue(client, "ApiGatewayUrl"));
        }

        public Configuration(Uri serviceUrl)
        {
            ConfigurationFilepath = string.Empty;
            Client = new APIClient(null, null, null, null, serviceUrl.ToString());
        }

        public string ConfigurationFilepath { get; private set; }

        public APIClient Client { get; private set; }

        private static string GetValue(XmlNode client, string name)
        {
            XmlNode node = client.SelectSingleNode(name);
            return node == null ? null : node.InnerText.Trim();
        }
    }
}
