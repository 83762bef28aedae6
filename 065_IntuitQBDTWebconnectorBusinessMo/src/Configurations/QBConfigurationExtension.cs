/*
 * Converts a QBConfiguration to and from JSON with Newtonsoft.Json. On a read failure, Deserialize
 * logs the error details and records a tracking event. It then throws a plain Exception with a
 * fixed message, so the original message and stack trace reach only the log.
 */
using Intuit.QBDT.Webconnector.BusinessModel.Core.TrackingHelper;
using Intuit.QBDT.Webconnector.Logger;
using Newtonsoft.Json;
using System;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations
{
    internal static class QBConfigurationExtension
    {
        public static QBConfiguration Deserialize(this string data)
        {
            QBConfiguration retValue = null;
            try
            {
                // A missing MachineIdentifier or RealmGroups property fails here, since both are
                // marked Required.Always. The literal text "null" returns null without throwing.
                retValue = JsonConvert.DeserializeObject<QBConfiguration>(data);
            }
            catch (Exception ex)
            {
                var message = "Exception occured while reading QBConfiguration file. The configuration could either be corrupt or has an invalid schema.";
                Log.Warning($"{message} \n {ex.Message} \n {ex.StackTrace}");
                LogTrackingHelper.AddTracking($"QBConfiguration File could either be corrupt or has an invalid schema.", "FileCorrupt");
                // Callers receive only this fixed message; the original exception is not attached
                // as an inner exception.
                throw new Exception(message);
            }
            return retValue;
        }

        public static string Serialize(this QBConfiguration config)
        {
            // Indented output keeps the stored configuration readable by people; it is always
            // rewritten in full.
            return JsonConvert.SerializeObject(config, Formatting.Indented);
        }
    }
}
