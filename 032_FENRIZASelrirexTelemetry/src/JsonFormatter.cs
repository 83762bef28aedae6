/*
 * Serializes one log event into a JSON string with Newtonsoft's JsonTextWriter. The result is a
 * single object whose "event" object holds appname, every basicdata pair, scenario, message,
 * messagetype and a nested "payload" object built from additionalData. Any exception is logged and
 * an empty string is returned instead.
 */
using CLSCLientLibrary;
using Newtonsoft.Json;
using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FENRIZA.Selrirex.Telemetry
{
    public class JsonFormatter
    {
        public static string FormatData(string scenario, string message, string appName, MessageType type, IDictionary<string, string> basicdata, IDictionary<string, string> additionalData)
        {
            string data = string.Empty;
            string os = string.Empty;
            string flavor = string.Empty;

            StringBuilder strData = new StringBuilder();
            StringWriter sw = new StringWriter(strData);

            try
            {
                using (JsonWriter jsonWriter = new JsonTextWriter(sw))
                {
                    jsonWriter.WriteStartObject();
                    jsonWriter.WritePropertyName("event");

                    jsonWriter.WriteStartObject();
                    jsonWriter.WritePropertyName("appname");
                    jsonWriter.WriteValue(appName);

                    if (basicdata != null)
                    {
                        // Basic pairs sit at the same level as the fixed fields. A key such as
                        // "scenario" here is written twice, because the writer does not check for
                        // duplicate property names.
                        foreach (KeyValuePair<string, string> basickvp in basicdata)
                        {
                            jsonWriter.WritePropertyName(basickvp.Key);
                            jsonWriter.WriteValue(basickvp.Value);
                        }
                    }

                    jsonWriter.WritePropertyName("scenario");
                    jsonWriter.WriteValue(scenario);

                    jsonWriter.WritePropertyName("message");
                    jsonWriter.WriteValue(message);

                    jsonWriter.WritePropertyName("messagetype");
                    // Convert.ToString writes the value's text form rather than a number for the
                    // JSON field.
                    jsonWriter.WriteValue(Convert.ToString(type));

                    jsonWriter.WritePropertyName("payload");
                    jsonWriter.WriteStartObject();
                    // Null additionalData still yields an empty "payload" object.
                    if (additionalData != null)
                    {
                        foreach (KeyValuePair<string, string> kvp in additionalData)
                        {
                            jsonWriter.WritePropertyName(kvp.Key);
                            jsonWriter.WriteValue(kvp.Value);
                        }
                    }

                }
                // This is read after the using block because disposing the writer auto-closes the
                // still-open payload, event and outer objects, so only now does the text have its
                // closing braces.
                data = sw.ToString();
            }
            catch (System.Exception ex)
            {
                ILogger logger = Factory.GetInstance<ILogger>();
                logger.LogError("JsonFormatter", "exception occured while formatting msg to json format {0}", ex.Message);
            }

            return data;
        }
    }
}
