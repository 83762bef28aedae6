/*
 * Builds the list of onboarding environments from an XML configuration string. The list always
 * starts with a built-in Production environment, which is selected by default. The constructor
 * runs Initialize, which parses the XML and merges each declared environment through the private
 * AddOnBoardingServiceEnvironmentsFromXml. It then switches the selection to the environment named
 * in the Current element, if that name is known. SetSelectedEnvironment and the public XML
 * overload let callers change the selection or add environments later. SelectEnvironment raises
 * SelectedEnvironmentChanged only when the name actually changes. GetSerializedEnvConfig writes
 * the same XML shape back out without built-in entries, so its output can be fed to a new parser.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;


namespace OnBoardingServiceAccess.Utils
{
    /// <summary>
    /// Environment config parser used by EnvConfig
    /// </summary>
    public class EnvConfigParser
    {
        /// <summary>
        /// Holds every known environment, with the built-in Production environment as the first
        /// entry after construction; the XML merge never replaces that entry.
        /// </summary>
        public OnBoardingServiceEnvironmentCollection Environments
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the name of the selected OnBoardingService environment.
        /// </summary>
        /// <value>The name of the selected environment.</value>
        public string SelectedEnvironmentName
        {
            // Keeps the casing the name had when it was selected. After selecting from a Current
            // element of "staging", it reads "staging" even if the stored environment is named
            // "Staging".
            get;
            private set;
        }

        /// <summary>
        /// Gets the selected OnBoardingService environment.
        /// </summary>
        /// <value>The selected environment.</value>
        public OnBoardingServiceEnvironment SelectedEnvironment
        {
            // Starts as the built-in Production object. It is swapped to the new object when the
            // XML replaces the selected environment under the same name, so the merge never leaves
            // it pointing at a removed entry.
            get;
            private set;
        }

        /// <summary>
        /// A null or empty string leaves only the selected Production environment, and XML that
        /// fails to parse is ignored with the same result.
        /// </summary>
        public EnvConfigParser(string envConfig)
        {
            this.Initialize(envConfig);
        }

        /// <summary>
        /// Occurs when the selected environment changed
        /// </summary>
        public event EventHandler SelectedEnvironmentChanged;

        /// <summary>
        /// Sets the selected environment.
        /// </summary>
        /// <param name="envName">environment name.</param>
        public void SetSelectedEnvironment(string envName)
        {
            // Names are matched ignoring case; an unknown name is ignored without error and raises
            // no event.
            if (this.Environments.Find(envName) != null)
            {
                this.SelectEnvironment(envName);
            }
        }

        /// <summary>
        /// Adds the environments from a serialized XML string.
        /// </summary>
        /// <param name="envConfigXml">The environment config XML.</param>
        public void AddOnBoardingServiceEnvironmentsFromXml(string envConfigXml)
        {
            // LoadXml throws before anything is merged when the text is not well-formed XML, so on
            // such input the collection and the selection stay as they were.
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(envConfigXml);
                this.AddOnBoardingServiceEnvironmentsFromXml(doc);
            }
            catch (Exception)
            {
                // Eat all exceptions as we should have already fallen back on
                // the default data.
            }
        }

        /// <summary>
        /// Gets the xml string of the serialized environment config.
        /// </summary>
        /// <returns>The serialized environment config, or an empty string on failure.</returns>
        public string GetSerializedEnvConfig()
        {
            // Any failure while building or writing the document makes the method return this
            // empty string instead of throwing.
            string result = string.Empty;

            try
            {
                XmlDocument doc = new XmlDocument();
                XmlElement elConfig = doc.CreateElement("OnBoardingServiceEnvironmentConfig");
                doc.AppendChild(elConfig);

                // Write the current configuration
                XmlElement elCurrent = doc.CreateElement("Current");
                elCurrent.InnerText = this.SelectedEnvironmentName;
                elConfig.AppendChild(elCurrent);

                // Write the onboarding service environment settings
                XmlElement elOnBoardingServiceEnvironments = doc.CreateElement("OnBoardingServiceEnvironments");
                elConfig.AppendChild(elOnBoardingServiceEnvironments);

                for (int i = 0; i < this.Environments.Count; ++i)
                {
                    OnBoardingServiceEnvironment environment = this.Environments[i];
                    // Built-in environments are left out, since Initialize recreates Production on
                    // every parse and the merge refuses to override a built-in entry anyway.
                    if (!environment.IsBuiltIn)
                    {
                        // Write current environment config
                        XmlElement elOnBoardingServiceEnvironment = doc.CreateElement("OnBoardingServiceEnvironment");
                        elOnBoardingServiceEnvironments.AppendChild(elOnBoardingServiceEnvironment);

                        XmlAttribute atrName = doc.CreateAttribute("Name");
                        atrName.Value = environment.Name;
                        elOnBoardingServiceEnvironment.Attributes.Append(atrName);

                        XmlElement elOnBoardingServiceBase = doc.CreateElement("OnBoardingServiceBase");
                        elOnBoardingServiceBase.InnerText = environment.OnBoardingServiceBase;
                        elOnBoardingServiceEnvironment.AppendChild(elOnBoardingServiceBase);

                        XmlElement elPAAFServiceBase = doc.CreateElement("PAAFServiceBase");
                        elPAAFServiceBase.InnerText = environment.PAAFServiceBase;
                        elOnBoardingServiceEnvironment.AppendChild(elPAAFServiceBase);
                    }
                }

                using(StringWriter writer = new StringWriter())
                using (XmlTextWriter xmlWriter = new XmlTextWriter(writer))
                {
                    xmlWriter.Formatting = Formatting.Indented;
                    // WriteContentTo writes only the nodes added above, so no XML declaration is
                    // emitted because none was created. Indented formatting puts each element on
                    // its own line.
                    doc.WriteContentTo(xmlWriter);
                    result = writer.ToString();
                }
            }
            catch (Exception)
            {
            }

            return result;
        }
      
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="envConfig">The env config xml string.</param>
        private void Initialize(string envConfig)
        {
            // Production is added and selected before any parsing, so the parser has a valid
            // SelectedEnvironment even when the XML is missing or broken.
            this.Environments = new OnBoardingServiceEnvironmentCollection();
            // Add Production environment as a build-in environment
            OnBoardingServiceEnvironment prodEnv = new OnBoardingServiceEnvironment("Production", true);
            this.Environments.Add(prodEnv);
            this.SelectedEnvironmentName = prodEnv.Name;
            this.SelectedEnvironment = prodEnv;
            if (string.IsNullOrEmpty(envConfig))
            {
                return;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(envConfig);

                this.AddOnBoardingServiceEnvironmentsFromXml(doc);

                // The Current name is applied only after all environments are merged, so it can
                // name an environment declared anywhere in the same document.
                XmlNode node = doc.SelectSingleNode("/OnBoardingServiceEnvironmentConfig/Current");
                if (node != null)
                {
                    string environmentName = node.InnerText;
                    // An unknown Current name is ignored and Production stays selected.
                    if (this.Environments.Find(environmentName) != null)
                    {
                        // This runs inside the constructor, so no handler can be attached yet and
                        // the initial choice raises no observed SelectedEnvironmentChanged.
                        this.SelectEnvironment(environmentName);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void AddOnBoardingServiceEnvironmentsFromXml(XmlDocument doc)
        {
            // Each matching element becomes a new environment; elements without a non-empty Name
            // attribute are skipped.
            foreach (XmlNode node in doc.SelectNodes("/OnBoardingServiceEnvironmentConfig/OnBoardingServiceEnvironments/OnBoardingServiceEnvironment"))
            {
                XmlAttribute nameAttribute = node.Attributes["Name"];
                if (nameAttribute != null && !string.IsNullOrEmpty(nameAttribute.Value))
                {
                    OnBoardingServiceEnvironment env = new OnBoardingServiceEnvironment(nameAttribute.Value);
                    // A missing or blank child keeps the default base set by the environment
                    // constructor. An entry with only a Name therefore gets both defaults and
                    // reports IsProduction as true.
                    string environment = GetChildNodeText(node, "OnBoardingServiceBase");
                    if (!string.IsNullOrEmpty(environment))
                    {
                        env.OnBoardingServiceBase = environment;
                    }

                    environment = GetChildNodeText(node, "PAAFServiceBase");
                    if (!string.IsNullOrEmpty(environment))
                    {
                        env.PAAFServiceBase = environment;
                    }

                    // Names compare ignoring case, so an entry "Dev" followed later by "dev" makes
                    // the second one replace the first.
                    OnBoardingServiceEnvironment existEnv = this.Environments.Find(env.Name);
                    if (existEnv != null)
                    {
                        // An entry named "production" in any casing is dropped here, so the
                        // built-in default URLs are kept.
                        if (existEnv.IsBuiltIn)
                        {
                            // Don't override built-in environments
                            continue;
                        }

                        // Remove followed by Add moves the replacement to the end of the
                        // collection instead of keeping the old position.
                        this.Environments.Remove(existEnv);
                        if (this.SelectedEnvironment == existEnv)
                        {
                            // Only the object is swapped here. SelectedEnvironmentName already
                            // matches the name ignoring case, so no change event is raised.
                            this.SelectedEnvironment = env;
                        }
                    }

                    this.Environments.Add(env);
                }
            }
        }

        private void SelectEnvironment(string environmentName)
        {
            // Selecting the current name again, in any casing, returns early, so the event fires
            // only on a real change. For example, "PRODUCTION" while "Production" is selected does
            // nothing.
            if (string.Compare(this.SelectedEnvironmentName, environmentName, StringComparison.OrdinalIgnoreCase) == 0) 
            { 
                return; 
            }

            this.SelectedEnvironmentName = environmentName;
            // Both callers check that the name exists first, so Find returns a match here; the
            // stored object keeps its own Name casing.
            this.SelectedEnvironment = this.Environments.Find(this.SelectedEnvironmentName);

            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot turn the call into a null dereference.
            EventHandler handler = this.SelectedEnvironmentChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the text contained within a child node
        /// </summary>
        /// <returns>The text within the child node, or string.Empty if not found
        /// </returns>
        private static string GetChildNodeText(XmlNode node, string childNodeName)
        {
            string result = string.Empty;

            // The indexer returns the first child element with that name, so any later children
            // with the same name are ignored.
            XmlNode child = node[childNodeName];
            if (child != null && !string.IsNullOrEmpty(child.InnerText))
            {
                // Text is trimmed, so whitespace-only content comes back empty and the caller
                // keeps its default value.
                result = child.InnerText.Trim();
            }

            return result;
        }
    }
}
