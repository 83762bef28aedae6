// Stand-in for GalvoRio_Shiprush_Shim.dll, the 32-bit library that Shim64 reaches through LegacyWrapper,
// and for the ShipRush shipping product behind it. Its one export, Communicate, takes the request that
// Shim64 wrote to the registry value PLS ("Name=value" lines: FunctionName, Param1..Param4), carries it
// out on the state it keeps (loaded mode, properties, parameters, last error), writes the reply back in
// the same lines followed by Done=1, and returns the status. What the installed ShipRush offers is set by
// the environment: SHIPRUSH_METHODS names the methods ExecuteShipRushMethod runs (comma-separated; another
// name fails), SHIPRUSH_CONFIGURED the ShipRush type and carrier pairs that have an account
// ("type:carrier", comma-separated), for which IsShipRushConfigured answers 1, else 0. Both need ShipRush
// loaded (not loaded, IsShipRushConfigured answers 0).
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalvoRio.Shiprush.Shim
{
    public static class ShimExports
    {
        private const string RegistryPath = @"SOFTWARE\DrareVel LLC\Intuit Shipping Manager v8\Installation";
        private const string RegistryEntry = @"PLS";

        private static string loadedMode;
        private static bool raiseExceptions;
        private static string lastError = "";
        private static readonly Dictionary<string, string> properties = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        public static int Communicate()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath);
            try
            {
                var request = new Dictionary<string, string> { { "FunctionName", "" }, { "Param1", "" }, { "Param2", "" }, { "Param3", "0" }, { "Param4", "0" } };
                foreach (string line in ((string)key.GetValue(RegistryEntry) ?? "").Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                        request[line.Substring(0, eq)] = line.Substring(eq + 1);
                }

                string param1 = request["Param1"];
                int status = Run(request["FunctionName"], ref param1, request["Param2"], request["Param3"], request["Param4"]);

                key.SetValue(RegistryEntry, "FunctionName=" + request["FunctionName"] + "\r\nParam1=" + param1 + "\r\nParam2=" + request["Param2"] +
                    "\r\nParam3=" + request["Param3"] + "\r\nParam4=" + request["Param4"] + "\r\nDone=1\r\n");
                return status;
            }
            finally
            {
                key.Close();
            }
        }

        private static int Run(string function, ref string param1, string param2, string param3, string param4)
        {
            switch (function)
            {
                case "LoadShipRush":
                    loadedMode = param1;
                    return 0;
                case "GetLastShipRushError":
                    param1 = lastError;
                    return 0;
                case "SetRaiseExceptions":
                    raiseExceptions = param3 != "0";
                    return 0;
            }

            if (loadedMode == null)
                return Fail("ShipRush is not loaded: call LoadShipRush first.", function == "IsShipRushConfigured" ? 0 : 1);

            switch (function)
            {
                case "UnloadShipRush":
                    loadedMode = null;
                    properties.Clear();
                    parameters.Clear();
                    return 0;
                case "SetShipRushProperty":
                    properties[param1] = param2;
                    return 0;
                case "GetShipRushProperty":
                    if (!properties.TryGetValue(param1, out string value))
                        return Fail("Property " + param1 + " is not set.");
                    param1 = value;
                    return 0;
                case "SetShipRushParam":
                    parameters[param3] = param2;
                    return 0;
                case "ExecuteShipRushMethod":
                    if (!Setting("SHIPRUSH_METHODS").Contains(param1))
                        return Fail("ShipRush has no method " + param1 + ".");
                    return 0;
                case "IsShipRushConfigured":
                    return Setting("SHIPRUSH_CONFIGURED").Contains(param3 + ":" + param4) ? 1 : 0;
            }
            return Fail("Unknown function " + function + ".");
        }

        private static string[] Setting(string name)
        {
            return (Environment.GetEnvironmentVariable(name) ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => v.Trim()).ToArray();
        }

        private static int Fail(string text, int status = 1)
        {
            lastError = text;
            if (raiseExceptions)
                throw new InvalidOperationException(text);
            return status;
        }
    }
}
