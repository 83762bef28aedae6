/*
 * Holds the uploader's settings and builds them from an UploaderConfig XML document. Each setting
 * that is missing, empty or unparsable falls back to a default value, with a logged warning.
 * Simple settings come from child element text, while EnableQBN, EnableSTT and BucketSize come
 * from attributes of a ControlledRelease element. FromXML parses the text, and FromXElement starts
 * from an all-defaults instance and overwrites each field through two generic helpers that take a
 * converter for the raw string.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader
{
    public class UploaderConfig : IUploaderConfig
    {
        /// <summary>
        /// Null here, whereas a config read from XML without a DiagnosticsFilePath element gets an
        /// empty string instead.
        /// </summary>
        public static readonly string DefaultDiagnosticsFilePath = null;
        /// <summary>
        /// Used by the default constructor and as the fallback when WaitingTimeToUploadInMin is
        /// missing or not an integer.
        /// </summary>
        public static readonly TimeSpan DefaultWaitingTimeToUpload = new TimeSpan(0, 5, 0);
        public static readonly int DefaultNumberOfEventsQueuedToUpload = 30;
        public static readonly bool DefaultUploadToSplunk = false;
        public static readonly bool DefaultUploadToQBN = true;
        public static readonly int DefaultBucketSize = 1;
        public static readonly string DefaultAnalyticsReporterToken = "YOUR_ANALYTICS_REPORTER_TOKEN";

        public string DiagnosticsFilePath { get; private set; }

        public TimeSpan WaitingTimeToUpload { get; private set; }

        public int NumberOfEventsQueuedToUpload { get; private set; }

        public bool UploadToSplunk { get; private set; }

        public bool UploadToQBN { get; private set; }

        public int BucketSize { get; private set; }

        public string AnalyticsReporterToken { get; private set; }

        public UploaderConfig() : this(DefaultDiagnosticsFilePath, DefaultWaitingTimeToUpload, DefaultNumberOfEventsQueuedToUpload, DefaultUploadToSplunk, DefaultUploadToQBN, DefaultBucketSize, DefaultAnalyticsReporterToken)
        {

        }

        /// <summary>
        /// Despite its name, waitingTimeToUploadInMin is a TimeSpan and is stored as given; no unit
        /// conversion happens here.
        /// </summary>
        public UploaderConfig(string diagnosticsFilePath, TimeSpan waitingTimeToUploadInMin, int numberOfEventsQueuedToUpload, bool uploadToSplunk, bool uploadToQBN, int bucketSize, string analyticsReporterToken)
        {
            DiagnosticsFilePath = diagnosticsFilePath;
            WaitingTimeToUpload = waitingTimeToUploadInMin;
            NumberOfEventsQueuedToUpload = numberOfEventsQueuedToUpload;
            UploadToSplunk = uploadToSplunk;
            UploadToQBN = uploadToQBN;
            BucketSize = bucketSize;
            AnalyticsReporterToken = analyticsReporterToken;
        }

        public static IUploaderConfig FromXML(string serializeUploaderConfigXML)
        {
            // The root must be named UploaderConfig; otherwise Element returns null, and the
            // NullReferenceException from the first lookup is caught in FromXElement, leaving
            // every field at its default.
            return FromXElement(XDocument.Parse(serializeUploaderConfigXML).Element("UploaderConfig"));
        }

        private static UploaderConfig FromXElement(XElement xElement)
        {
            var logger = Factory.GetInstance<ILogger>();
            // Starting from defaults means any field not reached before an exception keeps its
            // default value.
            var uploaderConfig = new UploaderConfig();
            try
            {
                uploaderConfig.DiagnosticsFilePath = GetValueOfChildElement(xElement, "DiagnosticsFilePath", string.Empty, materializedValue => materializedValue);

                // Whole minutes only: "10" gives ten minutes, while "1.5" fails int.Parse and
                // keeps five minutes.
                uploaderConfig.WaitingTimeToUpload = GetValueOfChildElement(xElement, "WaitingTimeToUploadInMin", DefaultWaitingTimeToUpload, materializedValue => TimeSpan.FromMinutes(int.Parse(materializedValue, CultureInfo.InvariantCulture)));

                // Parsed with the current culture, unlike the minutes value, and read from an
                // element named EventsToUploadinAnAssync.
                uploaderConfig.NumberOfEventsQueuedToUpload = GetValueOfChildElement(xElement, "EventsToUploadinAnAssync", DefaultNumberOfEventsQueuedToUpload, materializedValue => int.Parse(materializedValue));

                // All three attribute settings read the same ControlledRelease element; bool.Parse
                // accepts "true" or "false" in any letter case, so "yes" falls back to the
                // default.
                uploaderConfig.UploadToQBN = GetAttributesOfChildElement(xElement, "ControlledRelease", "EnableQBN", DefaultUploadToQBN, materializedValue => bool.Parse(materializedValue));

                uploaderConfig.UploadToSplunk = GetAttributesOfChildElement(xElement, "ControlledRelease", "EnableSTT", DefaultUploadToSplunk, materializedValue => bool.Parse(materializedValue));

                uploaderConfig.BucketSize = GetAttributesOfChildElement(xElement, "ControlledRelease", "BucketSize", DefaultBucketSize, materializedValue => Int32.Parse(materializedValue));

                uploaderConfig.AnalyticsReporterToken = GetValueOfChildElement(xElement, "Token", DefaultAnalyticsReporterToken, materializedValue => materializedValue);

            }
            catch (Exception e)
            {
                // Reached only by exceptions the helpers do not handle themselves, such as a
                // missing root element; {2} inserts line breaks between the parts of the message.
                logger.LogWarning("UploaderConfig", "Error configuring Event Uploading ;Using default values for some members;{2}UploaderConfig:{0}{2}Error:{1}", uploaderConfig, e.ToString(), Environment.NewLine);
            }
            
            return uploaderConfig;
        }

        /// <summary>
        /// A missing element and empty text both return the default with a "could not be found"
        /// warning; a converter exception is logged and the default is kept.
        /// </summary>
        private static T GetValueOfChildElement<T>(XElement parent, string childElementName, T defaultValue, Func<string, T> converter)
        {
            ILogger logger = Factory.GetInstance<ILogger>();
            string value = GetStringValueOfChildElement(parent, childElementName);
            if (string.IsNullOrEmpty(value))
            {
                logger.LogWarning("UploaderConfig", "XmlElement {0} could not be found", childElementName);
                return defaultValue;
            }

            T materializedValue = defaultValue;
            try
            {
                materializedValue = converter.Invoke(value);
            }
            catch (Exception e)
            {
                logger.LogWarning("UploaderConfig", "An error occurred while reading value for element:{0}; Defaulting to {1}; Error:{2}", childElementName, defaultValue, e.ToString());
            }

            return materializedValue;
        }

        /// <summary>
        /// Value concatenates all text inside the element, including text of nested children.
        /// </summary>
        private static string GetStringValueOfChildElement(XElement parent, string childElementName)
        {
            if (parent.Element(childElementName) == null)
            {
                return null;
            }

            return parent.Element(childElementName).Value;
        }


        /// <summary>
        /// Three cases return the default with a warning: no child element, no such attribute, or
        /// an empty attribute value. A converter exception is caught and also leaves the default,
        /// so BucketSize="x" fails Int32.Parse and yields 1.
        /// </summary>
        private static T GetAttributesOfChildElement<T>(XElement parent, string childElementName, string childAttributesName, T defaultValue, Func<string, T> converter)
        {
            ILogger logger = Factory.GetInstance<ILogger>();

            XElement childElement = parent.Element(childElementName);
            if (childElement == null)
            {
                logger.LogWarning("UploaderConfig", "An error occurred while reading the element:{0};attribute:{1};Defaulting to {2};", childElementName, childAttributesName, defaultValue);
                return defaultValue;
            }
            
            T materializedValue = defaultValue;
            try
            {
                string value = string.Empty;
                XAttribute attributeValue = childElement.Attribute(childAttributesName);

                if (attributeValue == null)
                {
                    logger.LogWarning("UploaderConfig", "An error occurred while reading value for attribute:{0};Defaulting to {1};", childAttributesName, defaultValue);
                    return defaultValue;
                }

                value = attributeValue.Value;

                if (!string.IsNullOrEmpty(value))
                {
                    materializedValue = converter.Invoke(value);
                }
                else
                {
                    logger.LogWarning("UploaderConfig", "An error occurred while reading value for attribute:{0};Defaulting to {1};", childAttributesName, defaultValue);
                }
            }
            catch (Exception e)
            {
                logger.LogWarning("UploaderConfig", "An error occurred while reading atribute for element:{0};attribute:{1};Defaulting to {2};Error:{3}", childElementName, childAttributesName, defaultValue, e.Message);
            }

            return materializedValue;
        }
    }
}
