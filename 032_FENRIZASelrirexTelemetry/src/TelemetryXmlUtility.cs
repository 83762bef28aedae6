/*
 * Builds a PayloadToServiceMap from an XML file's Payload elements. Each Type attribute maps to
 * the trimmed, comma-separated names in DispatchSvc.
 */
using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace FENRIZA.Selrirex.Telemetry
{
    /// <summary>
    /// Reads LscMetrics.xml: &lt;LscMetrics&gt;&lt;Payload Type="ecaseinfo" DispatchSvc="Trinity,CLS" /&gt;...
    /// A missing or unreadable file gives the default map (every type to Trinity).
    /// </summary>
    public static class TelemetryXmlUtility
    {
        public static PayloadToServiceMap ReadFromLscMetricsXml(string path)
        {
            // Keys ignore case, so a Type repeated in any case keeps only the last element's list.
            var map = new Dictionary<string, IList<string>>(StringComparer.OrdinalIgnoreCase);
            try
            {
                if (File.Exists(path))
                {
                    foreach (var payload in XDocument.Load(path).Root.Elements("Payload"))
                    {
                        // A missing DispatchSvc gives an empty list. A missing Type gives a null
                        // key, which throws into the catch. For example, "Trinity, CLS" becomes
                        // ["Trinity", "CLS"].
                        map[(string)payload.Attribute("Type")] = ((string)payload.Attribute("DispatchSvc") ?? string.Empty)
                            .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                // Discards any entries read before the failure, so a partly read file never yields
                // a partial map.
                map.Clear();
                Factory.GetInstance<ILogger>().LogWarning("TelemetryXmlUtility", "Error reading {0}: {1}", path, ex.ToString());
            }
            return new PayloadToServiceMap(map);
        }
    }
}
