/*
 * Builds what an Entity Framework context needs from parsed connection data: a provider connection
 * string with pooling turned off, and a metadata workspace loaded from model resources embedded in
 * the running assembly.
 */
using System;
using System.Data.Metadata.Edm;
using System.Reflection;

namespace BrareTro.DataAccess
{
    public class BrareTroDataAccessLayer
    {
        public BrareTroModel.BrareTroEntities Context { get; set; }
        public string Connection { get; set; }
        public MetadataWorkspace workspace { get; set; }
        public BrareTroDataAccessLayer(DbConnectionData connData)
        {
            try
            {
                // When the data is not valid, Connection and workspace stay null and no error is
                // raised.
                if (connData.IsValid)
                {
                    string notPooling = ";Pooling=false";
                    // The raw QbConnString is used here, not SybaseConnection; for example
                    // "ENG=e1" becomes "ENG=e1;Pooling=false".
                    Connection = string.Format("{0}{1}", connData.QbConnString, notPooling);
                    string[] metaDataPath = { "res://BrareTro/" };
                    workspace = new MetadataWorkspace(metaDataPath, new Assembly[] { Assembly.GetExecutingAssembly() });
                }

            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error(ex.ToString());
                throw ex;
            }
        }
    }
}
