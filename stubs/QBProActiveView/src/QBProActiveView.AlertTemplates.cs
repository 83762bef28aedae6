// Stands in for the proactive alerts and diagnostics dashboard (QBProActiveView) (namespace QBProActiveView.AlertTemplates): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the proactive configuration (state, trigger interval, alert templates) and its
// reader. The configuration is the XML file named by the host settings ($QBHOST_INI) [ProActive] ConfigFile, with
// elements named as the properties below (<QBProactive><QBProActiveState>...<Alerts><QBProactiveAlert><ID>...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using ManagedCommon.Utils;

namespace QBProActiveView.AlertTemplates
{
    public class QBProactive
    {
        public string QBProActiveState { get; set; }

        public string QBProActiveTriggerInterval { get; set; }

        public List<QBProactiveAlert> Alerts { get; set; } = new List<QBProactiveAlert>();
    }

    public class QBProactiveAlert
    {
        public string ID { get; set; }

        public string AlertState { get; set; }

        public string AlertCategory { get; set; }

        public string Header { get; set; }

        public string Type { get; set; }

        public string SingleUserType { get; set; }

        public string MultiUserType { get; set; }

        public string Threshold { get; set; }

        public string SingleUserThreshold { get; set; }

        public string MultiUserThreshold { get; set; }

        public string RemindMeLaterInterval { get; set; }

        public string DialogMinHeight { get; set; }

        public string DialogTitle { get; set; }
    }

    /// <summary>Reads the proactive configuration file; the last read is kept until RefreshConfiguration.</summary>
    public class AlertReader
    {
        private QBProactive configuration;

        public QBProactive GetProActiveConfiguration()
        {
            if (configuration == null)
            {
                RefreshConfiguration();
            }
            return configuration;
        }

        public void RefreshConfiguration()
        {
            string path = HostSettings.Read("ProActive", "ConfigFile");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                configuration = null;
                return;
            }
            using (FileStream stream = File.OpenRead(path))
            {
                configuration = (QBProactive)new XmlSerializer(typeof(QBProactive)).Deserialize(stream);
            }
        }
    }

    public static class AlertReaderFactory
    {
        private static AlertReader alertReader;

        public static AlertReader GetAlertReader()
        {
            if (alertReader == null)
            {
                alertReader = new AlertReader();
            }
            return alertReader;
        }
    }
}
