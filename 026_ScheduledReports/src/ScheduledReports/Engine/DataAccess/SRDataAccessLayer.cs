/*
 * Builds the connection string and entity metadata workspace used for SQL Anywhere access from
 * already parsed connection data. Nothing is set unless IsValid is true, leaving Connection and
 * workspace null; any exception is traced and then rethrown.
 */
using ManagedCommon.Utils.Tracing;
using Sap.Data.SQLAnywhere;
using ScheduledReports.Engine.DataAccess;
using SRModel;
using System;
using System.Data.Common;
using System.Data.Metadata.Edm;
using System.Reflection;

namespace ScheduledReports.Engine.DataAccess
{
    public class SRDataAccessLayer
    {
        public SRModel.SREntities Context { get; set; }

        public String Connection { get; set; }

        public MetadataWorkspace workspace { get; set; }

        public SRDataAccessLayer(DbConnectionData connData)
        {
            try
            {
                if(connData.IsValid)
                {
                    // Pooling is disabled on the raw string, so "UID=dba;PWD=x" becomes
                    // "UID=dba;PWD=x;Pooling=false".
                    string s = ";Pooling=false";
                    Connection = string.Format("{0}{1}", connData.QbConnString, s);

                    // Model metadata is read from resources embedded in this assembly.
                    workspace = new System.Data.Metadata.Edm.MetadataWorkspace(new[] { "res://ScheduledReports.Engine/" },
                                new[] { Assembly.GetExecutingAssembly() });
                }
            }
            catch(Exception ex)
            {
                TraceMessage.Error(ex.ToString());
                throw ex;
            }
        }
    }
}
