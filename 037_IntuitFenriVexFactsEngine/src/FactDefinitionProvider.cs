using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CLSCLientLibrary.Crypto;
using Intuit.FenriVex.FactsEngine.Interfaces;
using Action = System.Action;

namespace Intuit.FenriVex.FactsEngine
{  
    /// <exclude />
    public class FactDefinitionProvider : IFactDefinitionsProvider
    {
        private static readonly string LoggerSourceName = "FactDefinitions";

        /// <summary>
        /// FactDefinitionProfider's diagnostic source name
        /// </summary>
        public static readonly string DiagnosticSourceName = "FactDefinitionProvider";

        private const string VersionName = "version";

        /// <summary>
        /// Deprecated old name for Fact Definition Version
        /// </summary>
        public const string OldFactDefinitionVersionName = "dbFactDefinitionVersion";

        /// <summary>
        /// New name for Fact Definition Version
        /// </summary>
        public const string NewFactDefinitionVersionName = "FactDefinitionVersion";

        /// <summary>
        /// List of <see cref="FactDefinition" />
        /// </summary>
        private IList<FactDefinition> listOfFactDefinitions;

        /// <summary>
        /// Flag that indicates that the instance has already been initialized
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// Path to the file with fact definitions. This is used only when the
        /// necessary data will be coming from a file else will be <see setterable="false"/>
        /// <value>Null or empty string depending on the mode in which the engine is running</value>
        /// </summary>
        private string pathToFactDefinitionsFile;

        /// <summary>
        /// Method used to load fact defintions
        /// </summary>
        private Action<IList<FactDefinition>, ILogger> FactDefinitionLoader;

        private string _version;

        /// <summary>
        /// Initializes a new instance of the <see cref="FactDefinitionProvider"/> class
        /// </summary>
        /// <param name="pathToFactDefinitionsFile">File from which fact definition are loaded</param>
        public FactDefinitionProvider(string pathToFactDefinitionsFile)
        {
            this.listOfFactDefinitions = new List<FactDefinition>();
            this.isInitialized = false;
            this.pathToFactDefinitionsFile = pathToFactDefinitionsFile;
            // File mode: definitions are read from the encrypted file given here on first access.
            this.FactDefinitionLoader = GetFactsFromFile;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FactDefinitionProvider"/> class
        /// </summary>
        public FactDefinitionProvider(Action<IList<FactDefinition>, ILogger> factDefinitionLoader)
        {
            this.listOfFactDefinitions = new List<FactDefinition>();
            this.isInitialized = false;
            // With a custom loader there is no file, so the path only appears as empty in the load
            // error log.
            this.pathToFactDefinitionsFile = string.Empty;
            this.FactDefinitionLoader = factDefinitionLoader;

        }

        /// <summary>
        /// List of fact definitions
        /// </summary>
        public IList<FactDefinition> FactDefinitionsList
        {
            get
            {
                // Loads lazily on first read after construction or after ReloadDefinitions.
                EnsureFactsReloaded();
                return this.listOfFactDefinitions;
            }
        }

        /// <summary>
        /// Reloads definitions
        /// </summary>
        public void ReloadDefinitions()
        {
            // The next access loads the definitions afresh into the emptied list.
            this.listOfFactDefinitions.Clear();
            this.isInitialized = false;
        }


        /// <summary>
        /// Retrieves the version of the fact definitions file if present.
        /// Else null will be retrieved.
        /// </summary>
        public string Version
        {
            get
            {
                // Reading Version also triggers the load, because the version comes from the same
                // file.
                EnsureFactsReloaded();
                return _version;
            }
        }

        /// <summary>
        /// Ensures that the facts are reloaded into <see cref="FactDefinitionsList"/>
        /// </summary>
        private void EnsureFactsReloaded()
        {
            if (!this.isInitialized)
            {
                // The flag is set before loading so that Version, read from inside GetFactFromNode
                // during the load, does not start a second nested load.
                this.isInitialized = true;
                InitializeFactDefinitions();
            }
        }

        /// <summary>
        /// Initializes fact definitions
        /// </summary>
        private void InitializeFactDefinitions()
        {
            ILogger logger = Factory.GetInstance<ILogger>();

            // A loader failure is logged and swallowed; whatever was added before the failure
            // stays in the list.
            try
            {
                this.FactDefinitionLoader(listOfFactDefinitions, logger);
            }
            catch (Exception ex)
            {
                logger.LogError(LoggerSourceName, "Error while loading facts from file:{0}; Error:{1}", this.pathToFactDefinitionsFile, ex.Message);
            }

            // The count is recorded even when loading failed, so diagnostics show how many
            // definitions were actually available.
            LogFactCountDefined();
        }


        /// <summary>
        /// Gets the facts from the the file
        /// </summary>
        /// <param name="factDefinitions">List to which facts are to be added</param>
        private void GetFactsFromFile(IList<FactDefinition> factDefinitions, ILogger logger)
        {
            XmlDocument xmlDocument = new XmlDocument();
            string factsFromFile = GetFactsFromFile(this.pathToFactDefinitionsFile);

            // Throws on malformed XML; InitializeFactDefinitions catches and logs it.
            xmlDocument.LoadXml(factsFromFile);

            // Throws NullReferenceException when there is no root "Facts" element, which also ends
            // up in the logged load error.
            var versionAttribute = xmlDocument.SelectSingleNode("Facts").Attributes[VersionName];

            // Without a version attribute _version keeps its previous value, which is null on a
            // first load.
            if(versionAttribute != null)
            {
                _version = versionAttribute.Value;
            }
            
            XmlNodeList xmlNodes = xmlDocument.SelectNodes("Facts/Fact");

            foreach (XmlNode node in xmlNodes)
            {
                // A null result means the node was incomplete, filtered out or failed to parse; it
                // is skipped so one bad node does not stop the rest.
                FactDefinition factDefinition = GetFactFromNode(node);

                if (factDefinition != null)
                {
                    factDefinitions.Add(factDefinition);
                }
            }
        }

        /// <summary>
        /// Retrieves the fact from XML node
        /// </summary>
        /// <param name="node">Node from where the FactDefinition needs to fetched</param>
        /// <returns>Fact Definition</returns>
        private FactDefinition GetFactFromNode(XmlNode node)
        {
            FactDefinition retVal = null;
            ILogger logger = Factory.GetInstance<ILogger>();

            try
            {
                // Each missing child element yields null instead of throwing.
                string identifierName = GetTextForChildNode(node, "Identifier/Name");
                string identiferDescription = GetTextForChildNode(node, "Identifier/Description");
                string identierGroup = GetTextForChildNode(node, "Identifier/Group");
                string sourceTypeName = GetTextForChildNode(node, "SourceType/Name");
                string sourceTypeContext = GetTextForChildNode(node, "SourceType/Parameters/Context");
                string isQBClientInfo = GetTextForChildNode(node, "SourceType/IsQBClientInfo");
                string query = GetTextForChildNode(node, "Query");

                // Name and source type are the only required fields; description, group, context
                // and query may be null.
                if (string.IsNullOrEmpty(identifierName) ||
                    string.IsNullOrEmpty(sourceTypeName))
                {
                    logger.LogWarning(LoggerSourceName, "Fact definition is incomplete; Ignoring; Identifier:{0}; SourceType:{1}", identifierName, sourceTypeName);
                    return null;
                }

                // The legacy version entry is filtered only when the file carries a root version
                // attribute, since the version then lives on the root node.
                if (this.Version != null && this.IgnoreFactDefinition(identifierName, sourceTypeName))
                {
                    return null;
                }
                bool qbClientInfo = false;
                // A missing or unparsable IsQBClientInfo value falls back to the constructor
                // without that flag.
                if(!Boolean.TryParse(isQBClientInfo, out qbClientInfo))
                {
                    retVal = new FactDefinition(identifierName, sourceTypeName, identiferDescription, identierGroup, sourceTypeContext, query);
                }
                else
                {
                    retVal = new FactDefinition(identifierName, sourceTypeName, identiferDescription, identierGroup, sourceTypeContext, query, qbClientInfo);
                }
            }
            catch (Exception ex)
            {
                // Per-node failures are logged as warnings and produce null, so the caller skips
                // the node.
                logger.LogWarning(LoggerSourceName, "Error creating a fact definition from XML node; Error:{0}", ex.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Determines whether to ignore a fact definition
        /// </summary>
        /// <param name="idName">Identifier's name in the definition</param>
        /// <param name="sourceTypeName">SourceType name in the definition</param>
        /// <returns>True to ignore the fact else false</returns>
        private bool IgnoreFactDefinition(string idName, string sourceTypeName)
        {
            ILogger logger = Factory.GetInstance<ILogger>();

            // The comparison ignores case, so "DBFACTDEFINITIONVERSION" is also dropped.
            if (string.Equals(idName, FactDefinitionProvider.OldFactDefinitionVersionName, StringComparison.OrdinalIgnoreCase))
            {
                logger.LogInfo(LoggerSourceName, "Fact Version is found in root node; Ignoring the fact Identifier:{0}; Sourcetype:{1}", idName, sourceTypeName);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Retrieves inner text for a child with the given name of a node
        /// </summary>
        /// <param name="node">Node whose child has to be retrieved</param>
        /// <param name="childNodeName">Name of the childNode</param>
        /// <returns>Inner text of the childNode else null</returns>
        private string GetTextForChildNode(XmlNode node, string childNodeName)
        {
            string retVal = null;
            XmlNode childNode = node.SelectSingleNode(childNodeName);

            if (childNode != null)
            {
                // InnerText concatenates all descendant text, so nested markup under the child is
                // flattened.
                retVal = childNode.InnerText;
            }
            return retVal;
        }

        /// <summary>
        /// Gets the facts from the specified file
        /// </summary>
        /// <param name="factsFilePath">Path to the file</param>
        /// <returns>Deserializes the facts from the file</returns>
        private static string GetFactsFromFile(string factsFilePath)
        {
            byte[] buffer = File.ReadAllBytes(factsFilePath);
            CryptUtil cryptUtil = new CryptUtil();
            byte[] decryptedData = cryptUtil.DecryptData(buffer);
            // ASCII decoding turns any non-ASCII byte into '?', so definition files must contain
            // only ASCII text.
            return System.Text.Encoding.ASCII.GetString(decryptedData);
        }

        /// <summary>
        /// Reports the facts defined
        /// </summary>
        private void LogFactCountDefined()
        {
            // Invariant culture keeps the count free of locale-specific digit formatting in the
            // diagnostics.
            Factory.GetInstance<IEngineDiagnostics>().AddEntry(DiagnosticSourceName, DiagnosticIdentifiers.FactCountDefined, this.listOfFactDefinitions.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }


        /// <summary>
        /// Diagnostic identifiers used by this class
        /// </summary>
        private static class DiagnosticIdentifiers
        {
            /// <summary>
            /// Number of facts defined
            /// </summary>
            public static readonly string FactCountDefined = "FactCountDefined";
        }
    }
}
