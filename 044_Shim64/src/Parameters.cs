/*
 * Forwards calls from this 64-bit code to a 32-bit DLL through one string value under
 * HKEY_CURRENT_USER. Each public method of ShimDllImplementation fills a Parameters object with a
 * function name and arguments. CommunicateWith32Bit then writes that object to the registry, loads
 * the 32-bit proxy if it is not loaded yet, and calls Communicate. It then rereads the value until
 * its Done line reads 1 and returns Communicate's result. Every call uses the same registry value,
 * so two calls running at once would overwrite each other's lines.
 */
using Microsoft.Win32;
using System;

namespace Shim64
{
    /// <summary>
    /// Holds one call's function name, two string arguments, two numeric arguments and the Done
    /// flag, stored as Name=Value lines.
    /// </summary>
    class Parameters
    {
        private const string RegistryPath = @"SOFTWARE\DrareVel LLC\Intuit Shipping Manager v8\Installation";
        private const string RegistryEntry = @"PLS";

        public string FunctionName { get; set; }

        public string Param1 { get; set; }

        public string Param2 { get; set; }

        public uint Param3 { get; set; }

        public uint Param4 { get; set; }

        public bool Done { get; set; }

        /// <summary>
        /// Opens the key writable and creates it if it is absent; the caller must close the
        /// returned key.
        /// </summary>
        private RegistryKey OpenKey()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath, true);
            if (key == null)
                key = Registry.CurrentUser.CreateSubKey(RegistryPath);

            return key;
        }

        /// <summary>
        /// With FunctionName "F", Param1 "a" and the other properties unset, this stores
        /// "FunctionName=F\r\nParam1=a\r\nParam2=\r\nParam3=0\r\nParam4=0\r\n", because a null
        /// string concatenates as empty. No Done line is written.
        /// </summary>
        public void Write()
        {
            string entry = @"FunctionName=" + this.FunctionName + "\r\n";
            entry += "Param1=" + this.Param1 + "\r\n";
            entry += "Param2=" + this.Param2 + "\r\n";
            entry += "Param3=" + this.Param3.ToString() + "\r\n";
            entry += "Param4=" + this.Param4.ToString() + "\r\n";

            RegistryKey key = this.OpenKey();
            try
            {
                key.SetValue(RegistryEntry, entry);
            }
            finally
            {
                key.Close();
            }
        }

        /// <summary>
        /// If the value does not exist, GetValue returns null and ToString throws. Keys that are
        /// missing from the value leave their properties unchanged, so Done stays false until the
        /// other side adds Done=1.
        /// </summary>
        public void Read()
        {
            RegistryKey key = this.OpenKey();
            try
            {
                //Split the multi-line value read from the registry into
                //multiple lines and process them one at a time, setting
                //the specified parameter to the specified value.
                foreach (string entry in key.GetValue(RegistryEntry).ToString().Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None))
                {
                    string fixedEntry = entry.Trim();
                    if (fixedEntry != "")
                    {
                        //Attribute binding is done here by splitting the value of the registry
                        //into attributes and binding with a matching case statement.
                        var pair = fixedEntry.Split(new char[] { '=' }, 2);
                        // The split above is limited to two parts, so "Param1=a=b" yields key
                        // Param1 and value "a=b".
                        var type = pair[0];
                        // Lines without '=' are skipped, and the switch ignores unknown keys.
                        if (type != null && pair.Length > 1)
                        {
                            switch (type)
                            {
                                case "FunctionName":
                                    FunctionName = pair.Length > 1 ? pair[1] : "";
                                    break;

                                case "Param1":
                                    Param1 = pair.Length > 1 ? pair[1] : "";
                                    break;

                                case "Param2":
                                    Param2 = pair.Length > 1 ? pair[1] : "";
                                    break;

                                case "Param3":
                                    // uint.Parse throws on an empty, non-numeric or negative
                                    // value, and on a value above 4294967295.
                                    Param3 = pair.Length > 1 ? uint.Parse(pair[1]) : 0;
                                    break;

                                case "Param4":
                                    Param4 = pair.Length > 1 ? uint.Parse(pair[1]) : 0;
                                    break;

                                case "Done":
                                    // Only the exact text "1" sets Done to true; any other value
                                    // sets it to false.
                                    Done = pair.Length > 1 ? (pair[1] == "1") : false;
                                    break;
                            }
                        }
                    }
                    fixedEntry = key.GetValue(RegistryEntry).ToString();
                }
            }
            finally
            {
                key.Close();
            }
        }
    }

    /// <summary>
    /// Keeps one proxy to the 32-bit DLL and reuses it for every call until UnloadDLL is called.
    /// </summary>
    public class ShimDllImplementation
    {
        private IShim32Dll client;

        private void LoadDll()
        {
            // Targeting x86 makes the proxy host the DLL as 32-bit code.
            LegacyWrapperClient.Configuration.IWrapperConfig config = LegacyWrapperClient.Configuration.WrapperConfigBuilder.Create().TargetArchitecture(LegacyWrapperClient.Architecture.TargetArchitecture.X86).Build();

            this.client = LegacyWrapperClient.Client.WrapperProxyFactory<IShim32Dll>.GetInstance(config);

            if (client == null)
                client = LegacyWrapperClient.Client.WrapperProxyFactory<IShim32Dll>.GetInstance(config);
        }

        /// <summary>
        /// Disposes the proxy and clears the field, so the next call loads a new proxy.
        /// </summary>
        public void UnloadDLL()
        {
            if (this.client != null)
                this.client.Dispose();

            this.client = null;
        }

        /// <summary>
        /// The parameters must be written before Communicate runs, because the 32-bit side reads
        /// the same registry value during that call. The result is whatever Communicate returns.
        /// </summary>
        private int CommunicateWith32Bit(Parameters parameters)
        {
            int i = -999;

            parameters.Write();

            if (this.client == null)
                this.LoadDll();

            i = this.client.Communicate();

            parameters.Read();
            // Rereads the value with no delay or timeout; if Done=1 never appears, this method
            // never returns.
            while (!parameters.Done)
            {
                parameters.Read();
            }

            return i;
        }

        public int GetLastShipRushError(ref string sValue)
        {
            Parameters parameters = new Parameters() { FunctionName = "GetLastShipRushError" };
            int i = this.CommunicateWith32Bit(parameters);
            // The 32-bit side returns its string result in the Param1 line, which Read copies over
            // the request's Param1.
            sValue = parameters.Param1;
            return i;
        }
        public int LoadShipRush(string sMode)
        {
            Parameters parameters = new Parameters() { FunctionName = "LoadShipRush", Param1 = sMode };
            return this.CommunicateWith32Bit(parameters);
        }
        public int UnloadShipRush()
        {
            Parameters parameters = new Parameters() { FunctionName = "UnloadShipRush" };
            return this.CommunicateWith32Bit(parameters);
        }
        public int SetShipRushProperty(string sPropertyName, string sValue)
        {
            Parameters parameters = new Parameters() { FunctionName = "SetShipRushProperty", Param1 = sPropertyName, Param2 = sValue };
            return this.CommunicateWith32Bit(parameters);
        }
        public int GetShipRushProperty(string sPropertyName, ref string sValue)
        {
            Parameters parameters = new Parameters() { FunctionName = "GetShipRushProperty", Param1 = sPropertyName };
            int i = this.CommunicateWith32Bit(parameters);
            // As with the error text, the property value comes back in Param1.
            sValue = parameters.Param1;
            return i;
        }
        public int ExecuteShipRushMethod(string sMethodName)
        {
            Parameters parameters = new Parameters() { FunctionName = "ExecuteShipRushMethod", Param1 = sMethodName };
            return this.CommunicateWith32Bit(parameters);
        }
        public int SetShipRushParam(uint iParamIndex, string sValue)
        {
            // The index travels in Param3 and the value in Param2; Param1 is left null and is
            // written as an empty line.
            Parameters parameters = new Parameters() { FunctionName = "SetShipRushParam", Param3 = iParamIndex, Param2 = sValue };
            return this.CommunicateWith32Bit(parameters);
        }
        public int IsShipRushConfigured(uint iShipRushType, uint iCarrier)
        {
            // Both numbers travel as decimal text in the Param3 and Param4 lines.
            Parameters parameters = new Parameters() { FunctionName = "IsShipRushConfigured", Param3 = iShipRushType, Param4 = iCarrier };
            return this.CommunicateWith32Bit(parameters);
        }
        public int SetRaiseExceptions(uint iRaiseExceptions)
        {
            Parameters parameters = new Parameters() { FunctionName = "SetRaiseExceptions", Param3 = iRaiseExceptions };
            return this.CommunicateWith32Bit(parameters);
        }
    }
}
