// Stands in for SQL Anywhere's Entity Framework provider services: the provider manifest (the store types
// that store metadata (.ssdl) of the parts name, and their conceptual types), which a MetadataWorkspace
// needs to load a model on this provider. The parts read their entity tables through the store
// connection with SQL, so the stand-in translates no entity command trees.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;

namespace Sap.Data.SQLAnywhere
{
    internal sealed class SAProviderServices : DbProviderServices
    {
        internal static readonly SAProviderServices Instance = new SAProviderServices();

        /// <summary>The SQL Anywhere version whose types the manifest lists.</summary>
        private const string ManifestToken = "12";

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return ManifestToken;
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            if (manifestToken != ManifestToken)
            {
                throw new ProviderIncompatibleException("SQL Anywhere provider manifest token '" + manifestToken + "' is not supported; use '" + ManifestToken + "'.");
            }
            return new SAProviderManifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            throw new NotSupportedException("The SQL Anywhere stand-in translates no entity command trees; read the tables through the store connection.");
        }
    }

    internal sealed class SAProviderManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// Lists only four store types, though SQL Anywhere has many more, such as varchar, char,
        /// numeric and date; store metadata that names any other type does not load on this
        /// manifest.
        /// </summary>
        private const string Types =
            "<ProviderManifest Namespace=\"SQLAnywhere\" xmlns=\"http://schemas.microsoft.com/ado/2006/04/edm/providermanifest\"><Types>"
            + "<Type Name=\"integer\" PrimitiveTypeKind=\"Int32\" />"
            + "<Type Name=\"bigint\" PrimitiveTypeKind=\"Int64\" />"
            + "<Type Name=\"long varchar\" PrimitiveTypeKind=\"String\"><FacetDescriptions>"
            + "<MaxLength DefaultValue=\"2147483647\" Constant=\"true\" /><Unicode DefaultValue=\"true\" Constant=\"true\" />"
            + "<FixedLength DefaultValue=\"false\" Constant=\"true\" /></FacetDescriptions></Type>"
            + "<Type Name=\"timestamp\" PrimitiveTypeKind=\"DateTime\"><FacetDescriptions>"
            + "<Precision DefaultValue=\"6\" Constant=\"true\" /></FacetDescriptions></Type>"
            + "</Types></ProviderManifest>";

        internal SAProviderManifest()
            : base(XmlReader.Create(new StringReader(Types)))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            PrimitiveType edm = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            switch (edm.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.String:
                    return TypeUsage.CreateStringTypeUsage(edm, true, false);
                case PrimitiveTypeKind.DateTime:
                    return TypeUsage.CreateDateTimeTypeUsage(edm, 6);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edm);
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            PrimitiveTypeKind kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            // The first store type of the same kind is taken and facets are ignored, so every
            // String maps to long varchar and every DateTime to timestamp, and kinds such as
            // Boolean or Decimal throw below, where the real SQL Anywhere provider maps them to
            // its own types.
            PrimitiveType store = GetStoreTypes().FirstOrDefault(t => t.PrimitiveTypeKind == kind);
            if (store == null)
            {
                throw new ProviderIncompatibleException("SQL Anywhere has no store type for " + kind + ".");
            }
            return TypeUsage.CreateDefaultTypeUsage(store);
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new ProviderIncompatibleException("The SQL Anywhere stand-in holds no " + informationType + ".");
        }
    }
}
