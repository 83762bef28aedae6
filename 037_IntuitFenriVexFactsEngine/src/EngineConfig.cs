/*
 * Holds the facts engine's settings as read-only properties and builds them from a
 * FactsEngineConfig XML document. The constructor overloads chain: each adds one argument and
 * fills the rest from the static defaults, until the last one assigns every property. FromXML
 * parses the text, and FromXElement starts from a default instance, then reads each child element
 * through GetValueOfChildElement. That helper falls back to the default, with a logged warning,
 * when an element is missing, empty or unparsable. Only the query timeout gets a lower bound, and
 * only when it is read from XML.
 */
namespace Intuit.FenriVex.FactsEngine
{
    using System;
    using System.Globalization;
    using System.Xml.Linq;

    using Intuit.FenriVex.FactsEngine.Interfaces;

    public class EngineConfig : IEngineConfig
    {
        #region Constructors

        /// <summary>
        /// These values are used by the chained constructors, and by FromXElement whenever a
        /// setting is absent or invalid.
        /// </summary>
        public static readonly bool DefaultIsEngineTurnedOn = false;
        public static readonly LogLevel DefaultLogLevel = LogLevel.Warning;
        public static readonly TimeSpan DefaultQueryTimeout = TimeSpan.FromSeconds(10);
        /// <summary>
        /// This is the lower bound FromXElement enforces on QueryTimeOut; a configured value of 3
        /// seconds becomes 5.
        /// </summary>
        public static readonly TimeSpan DefaultMinimumQueryTimeout = TimeSpan.FromSeconds(5);
        public static readonly TimeSpan DefaultUploadFrequency = TimeSpan.FromHours(24);
        public static readonly string DefaultDiagnosticsFilePath = null;
        public static readonly TimeSpan DefaultWaitTimeAfterFileOpen = TimeSpan.FromMinutes(5);
        public static readonly TimeSpan DefaultThrottleTimeFactEvaluation = TimeSpan.FromSeconds(5);
        public static readonly bool DefaultIsEvaluationTimeTurnedOn = false;
        public static readonly bool DefaultIsMultiUserSupportForFactsTurnedOn = false;
        public static readonly string DefaultAnalyticsReporterToken = "YOUR_ANALYTICS_REPORTER_TOKEN";


        /// <summary>
        /// The parameterless form yields the engine off, Warning logging, a 10-second query
        /// timeout, a 24-hour upload frequency and all other defaults.
        /// </summary>
        public EngineConfig()
            : this(DefaultIsEngineTurnedOn, DefaultLogLevel, DefaultQueryTimeout, DefaultUploadFrequency) { }

        public EngineConfig(bool isEngineTurnedOn, LogLevel logLevel, TimeSpan queryTimeOut, TimeSpan uploadFrequency)
            : this(isEngineTurnedOn, logLevel, queryTimeOut, uploadFrequency, DefaultDiagnosticsFilePath) { }

        public EngineConfig(bool isEngineTurnedOn, LogLevel logLevel, TimeSpan queryTimeOut, TimeSpan uploadFrequency, string diagnosticsFilePath)
            : this(isEngineTurnedOn, logLevel, queryTimeOut, uploadFrequency, diagnosticsFilePath, DefaultWaitTimeAfterFileOpen) { }

        public EngineConfig(bool isEngineTurnedOn, LogLevel logLevel, TimeSpan queryTimeOut, TimeSpan uploadFrequency, string diagnosticsFilePath, TimeSpan waitTimeAfterFileOpen)
            : this(isEngineTurnedOn, logLevel, queryTimeOut, uploadFrequency, diagnosticsFilePath, waitTimeAfterFileOpen, DefaultThrottleTimeFactEvaluation) { }

        public EngineConfig(bool isEngineTurnedOn, LogLevel logLevel, TimeSpan queryTimeOut, TimeSpan uploadFrequency, string diagnosticsFilePath, TimeSpan waitTimeAfterFileOpen, TimeSpan throttleTimeFactEvaluation)
            : this(isEngineTurnedOn, logLevel, queryTimeOut, uploadFrequency, diagnosticsFilePath, waitTimeAfterFileOpen, throttleTimeFactEvaluation, DefaultIsEvaluationTimeTurnedOn) { }

        public EngineConfig(bool isEngineTurnedOn, LogLevel logLevel, TimeSpan queryTimeOut, TimeSpan uploadFrequency, string diagnosticsFilePath, TimeSpan waitTimeAfterFileOpen, TimeSpan throttleTimeFactEvaluation,
            bool isEvaluationTimeTurnedOn)
            : this(isEngineTurnedOn, logLevel, queryTimeOut, uploadFrequency, diagnosticsFilePath, waitTimeAfterFileOpen, throttleTimeFactEvaluation, isEvaluationTimeTurnedOn, DefaultIsMultiUserSupportForFactsTurnedOn) { }

        public EngineConfig(bool isEngineTurnedOn, LogLevel logLevel, TimeSpan queryTimeOut, TimeSpan uploadFrequency, string diagnosticsFilePath, TimeSpan waitTimeAfterFileOpen, TimeSpan throttleTimeFactEvaluation,
            bool isEvaluationTimeTurnedOn, bool isMultiUserSupportForFactsTurnedOn)
            : this(isEngineTurnedOn, logLevel, queryTimeOut, uploadFrequency, diagnosticsFilePath, waitTimeAfterFileOpen, throttleTimeFactEvaluation, isEvaluationTimeTurnedOn, isMultiUserSupportForFactsTurnedOn, DefaultAnalyticsReporterToken) { }

        public EngineConfig(bool isEngineTurnedOn, LogLevel logLevel, TimeSpan queryTimeOut, TimeSpan uploadFrequency, string diagnosticsFilePath, TimeSpan waitTimeAfterFileOpen, TimeSpan throttleTimeFactEvaluation,
            bool isEvaluationTimeTurnedOn, bool isMultiUserSupportForFactsTurnedOn, string analyticsReporterToken)
        {
            IsEngineTurnedOn = isEngineTurnedOn;
            LogLevel = logLevel;
            QueryTimeOut = queryTimeOut;
            UploadFrequency = uploadFrequency;
            DiagnosticsFilePath = diagnosticsFilePath;
            WaitTimeAfterFileOpen = waitTimeAfterFileOpen;
            ThrottleTimeFactEvaluation = throttleTimeFactEvaluation;
            IsEvaluationTimeTurnedOn = isEvaluationTimeTurnedOn;
            IsMultiUserSupportForFactsTurnedOn = isMultiUserSupportForFactsTurnedOn;
            AnalyticsReporterToken = analyticsReporterToken;
        }

        #endregion

        public bool IsEngineTurnedOn { get; private set; }
        public LogLevel LogLevel { get; private set; }

        /// <summary>
        /// TimeSpan for a query timeout.
        /// </summary>
        public TimeSpan QueryTimeOut { get; private set; }
        public TimeSpan UploadFrequency { get; private set; }
        public string DiagnosticsFilePath { get; private set; }
        public TimeSpan WaitTimeAfterFileOpen { get; private set; }
        public TimeSpan ThrottleTimeFactEvaluation { get; private set; }
        public bool IsEvaluationTimeTurnedOn { get; private set; }
        public bool IsMultiUserSupportForFactsTurnedOn { get; private set; }
        public string AnalyticsReporterToken { get; private set; }

        public static IEngineConfig FromXML(string serializeEngineConfigXML)
        {
            // XDocument.Parse errors are not caught here and reach the caller; a document without
            // a FactsEngineConfig root passes null on to FromXElement.
            return FromXElement(XDocument.Parse(serializeEngineConfigXML).Element("FactsEngineConfig"));
        }

        static EngineConfig FromXElement(XElement xElement)
        {
            var logger = Factory.GetInstance<ILogger>();
            // Starting from a default instance means any setting not reached because of an
            // exception keeps its default value.
            EngineConfig engineConfig = new EngineConfig(DefaultIsEngineTurnedOn, DefaultLogLevel, DefaultQueryTimeout, DefaultUploadFrequency);

            try
            {
                // bool.Parse accepts only true or false in any letter case, so a value such as 1
                // or yes falls back to false with a warning.
                engineConfig.IsEngineTurnedOn = GetValueOfChildElement<bool>(xElement, "FactsEngineTurnedOn", DefaultIsEngineTurnedOn, (str) => { return bool.Parse(str); });
                // The number is whole seconds parsed with the invariant culture, so "30" gives 30
                // seconds. "1.5" fails to parse and yields the 10-second default, which the clamp
                // below then leaves alone.
                engineConfig.QueryTimeOut = GetValueOfChildElement<TimeSpan>(xElement, "QueryTimeOutInSeconds", DefaultQueryTimeout, (str) => { return TimeSpan.FromSeconds(int.Parse(str, CultureInfo.InvariantCulture)); });
                // Runs after parsing, so a configured value such as 2 seconds is raised to 5
                // seconds and logged as 00:00:05.
                if (engineConfig.QueryTimeOut < DefaultMinimumQueryTimeout)
                {
                    engineConfig.QueryTimeOut = DefaultMinimumQueryTimeout;
                    logger.LogWarning("EngineConfig", "Query timeout cannot be less than {0}; defaulting to {0}.", engineConfig.QueryTimeOut);
                }
                // GetLogLevel never throws, so an unrecognised name becomes Warning without the
                // conversion-failure warning.
                engineConfig.LogLevel = GetValueOfChildElement<LogLevel>(xElement, "LogLevel", DefaultLogLevel, (str) => { return GetLogLevel(str); });
                // Unlike the others, this element counts minutes; "1440" gives the 24-hour
                // default.
                engineConfig.UploadFrequency = GetValueOfChildElement<TimeSpan>(xElement, "UploadFrequencyInMin", DefaultUploadFrequency, (str) => { return TimeSpan.FromMinutes(int.Parse(str, CultureInfo.InvariantCulture)); });
                // A missing path yields string.Empty here, whereas the constructors default it to
                // null.
                engineConfig.DiagnosticsFilePath = GetValueOfChildElement<string>(xElement, "DiagnosticsFilePath", string.Empty, (str) => { return str; });
                engineConfig.WaitTimeAfterFileOpen = GetValueOfChildElement<TimeSpan>(xElement, "WaitTimeAfterFileOpenInSeconds", DefaultWaitTimeAfterFileOpen, (str) => { return TimeSpan.FromSeconds(int.Parse(str, CultureInfo.InvariantCulture)); });
                engineConfig.ThrottleTimeFactEvaluation = GetValueOfChildElement<TimeSpan>(xElement, "ThrottleTimeFactEvaluationInSeconds", DefaultThrottleTimeFactEvaluation, (str) => { return TimeSpan.FromSeconds(int.Parse(str, CultureInfo.InvariantCulture)); });
                engineConfig.IsEvaluationTimeTurnedOn = GetValueOfChildElement<bool>(xElement, "EvaluationTimeTurnedOn", DefaultIsEvaluationTimeTurnedOn, (str) => { return bool.Parse(str); });
                engineConfig.IsMultiUserSupportForFactsTurnedOn = GetValueOfChildElement<bool>(xElement, "EnableFactEngineForMultiUser", DefaultIsMultiUserSupportForFactsTurnedOn, (str) => { return bool.Parse(str); });
                // A missing or empty Token element leaves DefaultAnalyticsReporterToken in place.
                engineConfig.AnalyticsReporterToken = GetValueOfChildElement<string>(xElement, "Token", DefaultAnalyticsReporterToken, (str) => { return str; });
            }
            catch (Exception ex)
            {
                // Reached when a null xElement makes the first read throw; every property then
                // keeps its constructor default.
                logger.LogWarning("EngineConfig", "Error configuring engine; Using default values for some members;{2}EngineConfig:{0}{2}Error:{1}", engineConfig, ex.ToString(), Environment.NewLine);
            }
            return engineConfig;
        }

        #region Private Functions
        /// <summary>
        /// Returns defaultValue when the element is absent or its text is empty, and also when
        /// converter throws, logging a warning in each case; otherwise it returns the converted
        /// value.
        /// </summary>
        static T GetValueOfChildElement<T>(XElement parent, string childElementName, T defaultValue, Func<string, T> converter)
        {
            var logger = Factory.GetInstance<ILogger>();
            string ChildElementStrValue = GetStringValueOfChildElement(parent, childElementName);
            if (string.IsNullOrEmpty(ChildElementStrValue))
            {
                logger.LogWarning("EngineConfig", "XmlElement {0} could not be found", childElementName);
                return defaultValue; //missing element;
            }
            T value = defaultValue;
            try
            {
                value = converter(ChildElementStrValue);
            }
            catch (Exception ex)
            {
                logger.LogWarning("EngineConfig", "An error occurred while reading value for element:{0}; Defaulting to {1}; Error:{2}"
                    , childElementName, defaultValue, ex.ToString());
            }
            return value;
        }

        static string GetStringValueOfChildElement(XElement parent, string childElementName)
        {
            if (parent.Element(childElementName) == null)
            {
                return null;
            }

            // Value joins all descendant text, so an element with nested children yields their
            // combined text.
            return parent.Element(childElementName).Value;
        }

        static LogLevel GetLogLevel(string loglevelStr)
        {
            LogLevel loglevel;
            // Parsing ignores case, so "warning" and "WARNING" both map to LogLevel.Warning.
            if (!Enum.TryParse<LogLevel>(loglevelStr, true, out loglevel))
            {
                loglevel = DefaultLogLevel;
            }
            return loglevel;
        }
        #endregion
    }
}
