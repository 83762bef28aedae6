/*
 * Converts lists of vendor item entities to and from JSON text with JavaScriptSerializer, logging
 * any exception instead of throwing it. Serializing returns the JSON string, or an empty string if
 * serialization fails. Deserializing parses the text loosely and reads the value stored under the
 * given key. It converts that value to typed entities only when IsJsonArray accepts it, so bad
 * input or a non-array value yields an empty list.
 */
using AlternateVendor.Constants;
using AlternateVendor.Entity;
using AlternateVendor.Utils;
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using ManagedCommon.Utils.Tracing;

namespace AlternateVendor.Convertor
{
    public class StringAndJsonConvertor
    {
        public string ListToJSONStringConvertor(List<VendorItemEntity> objectsToConvertToJSONString)
        {
            // Stays empty if Serialize throws, so callers receive "" rather than an exception.
            string jsonString = string.Empty;
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                jsonString = serializer.Serialize(objectsToConvertToJSONString);
            }
            catch (Exception e)
            {
                TraceMessage.Error("Exception occurred in ListToJsonStringConvertor. Exception: " + e.Message);
            }
            return jsonString;
        }

        public List<VendorItemEntity> JSONStringToListConvertor(string jsonString, string key)
        {
            var allVendorsList = new List<VendorItemEntity>();
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            try
            {
                // A JSON object comes back as a string-keyed dictionary, so a missing key or
                // non-object input throws here and the catch returns the empty list.
                dynamic SerializedObject = serializer.Deserialize<dynamic>(jsonString);
                // JavaScriptSerializer turns JSON arrays into object[] (ArrayList under Mono), so
                // anything other than an array under key yields an empty list.
                if (IsJsonArray(SerializedObject[key]))
                {
                    allVendorsList = serializer.ConvertToType<List<VendorItemEntity>>(SerializedObject[key]);
                }
            }
            catch(Exception e)
            {
                TraceMessage.Error("Error occurred in JSONStringToListConvertor. Exception " + e.Message);
            }
            return allVendorsList;
        }

        public bool IsJsonArray(dynamic sourceObject)
        {
            if (sourceObject == null)
            {
                return false;
            }
            // The cast is needed because GetType on a dynamic value is itself dynamic.
            return ((Type)sourceObject.GetType()).IsArray || sourceObject is System.Collections.ArrayList;
        }
    }
}
