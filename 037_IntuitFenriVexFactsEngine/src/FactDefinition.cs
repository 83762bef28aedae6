namespace Intuit.FenriVex.FactsEngine
{
    using System;

    /// <summary>
    /// The FactDefinition class represents a single fact to be processed by the QBEngine and its properties.
    /// It stores the actual identifier, what context to collect and process this fact in.
    /// </summary>
    public class FactDefinition
    {
        #region Constructors

        /// <summary>
        /// Creates a simple fact identifier.
        /// </summary>
        /// <param name="identifierName"></param>
        /// <param name="sourceTypeName"></param>
        public FactDefinition(string identifierName, string sourceTypeName)
            : this(identifierName, sourceTypeName, string.Empty, string.Empty,null,null) 
        {
            if (identifierName == null)
            {
                throw new ArgumentNullException("identifierName", "Parameter identifier cannot be null");
            }

            if (sourceTypeName == null)
            {
                throw new ArgumentNullException("sourceTypeName", "Parameter sourceType cannot be null");
            }
        }

        /// <summary>
        /// Creates a simple fact identifier.
        /// </summary>
        /// <param name="identifierName"></param>
        /// <param name="sourceTypeName"></param>
        /// <param name="identifierDescription"></param>
        /// <param name="identifierGroup"></param>
        public FactDefinition(string identifierName, string sourceTypeName, string identifierDescription, string identifierGroup)
            :
                this(identifierName, sourceTypeName, identifierDescription, identifierGroup,null,null)
        {
            if (identifierName == null)
            {
                throw new ArgumentNullException("identifierName", "Parameter identifier cannot be null");
            }

            if (sourceTypeName == null)
            {
                throw new ArgumentNullException("sourceTypeName", "Parameter sourceType cannot be null");
            }
        }

        /// <summary>
        /// Creates a fact identifier with all parameters.
        /// </summary>
        /// <param name="identifierName">The name of the fact.</param>
        /// <param name="sourceTypeName">The type of fact to collect.</param>
        /// <param name="IdentifierDescription">The description of the fact.</param>
        /// <param name="IdentifierGroup">The group of the fact.</param>
        /// <param name="SourceTypeContext">Specifies the N-1 group to search in.</param>
        /// <param name="query">The custom query to execute to collect this fact.</param>
        public FactDefinition(string identifierName, string sourceTypeName, string IdentifierDescription, string IdentifierGroup, string SourceTypeContext, string query)
        {
            this.IdentifierName = identifierName;
            this.SourceTypeName = sourceTypeName;
            this.IdentifierDescription = IdentifierDescription;
            this.IdentifierGroup = IdentifierGroup;
            this.SourceTypeContext = SourceTypeContext;
            this.Query = query;
            this.IsQBClientInfo = false;
        }

        public FactDefinition(string identifierName, string sourceTypeName, string IdentifierDescription, string IdentifierGroup, string SourceTypeContext, string query, bool isQBClientInfo)
        {
            this.IdentifierName = identifierName;
            this.SourceTypeName = sourceTypeName;
            this.IdentifierDescription = IdentifierDescription;
            this.IdentifierGroup = IdentifierGroup;
            this.SourceTypeContext = SourceTypeContext;
            this.Query = query;
            this.IsQBClientInfo = isQBClientInfo;
        }

        #endregion

        #region Public properties

        public string IdentifierName { get; private set; }
        public string IdentifierDescription { get; private set; }
        public string IdentifierGroup { get; private set; }
        public string SourceTypeName { get; private set; }
        public string SourceTypeContext { get; private set; }
        public string Query { get; private set; }

        /// <summary>
        /// IsQBClientInfo : 
        /// true : Get the information in QBClient Info i_e COM instance of the first company.
        /// false : Get the company data for the current connection.        
        /// </summary>
        public bool IsQBClientInfo { get; private set; }
        #endregion

        public override string ToString()
        {
            return string.Format("Identifier:{0} Description:{1} Group:{2} SourceTypeName:{3} SourceContext:{4}",
                IdentifierName, IdentifierDescription, IdentifierGroup, SourceTypeName, SourceTypeContext);
        }

        public override int GetHashCode()
        {
            int hashcode = 0;
            hashcode ^= this.IdentifierName.GetHashCode();
            hashcode ^= (this.IdentifierDescription ?? string.Empty).GetHashCode();
            hashcode ^= (this.IdentifierGroup ?? string.Empty).GetHashCode();
            hashcode ^= this.SourceTypeName.GetHashCode();
            hashcode ^= (this.SourceTypeContext ?? string.Empty).GetHashCode();
            hashcode ^= (this.Query ?? string.Empty).GetHashCode();
            hashcode ^= this.IsQBClientInfo.GetHashCode();
            return hashcode;
        }

        public string GetPersistedFactName()
        {
            // A context is prefixed with "_", e.g. context "Sales" and name "a.b" give
            // "Sales_a_b".
            string persistedFactName = string.IsNullOrEmpty(SourceTypeContext) ? IdentifierName : SourceTypeContext + "_" + IdentifierName;

            // Since "." is not a valid field name, translate it to an appropriate value.
            if (persistedFactName.Contains("."))
            {
                persistedFactName = persistedFactName.Replace('.', '_');
            }
            return persistedFactName;
        }
    }
}
