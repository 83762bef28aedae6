// Stands in for the native shell's managed side (QBDTNativeShell) (namespace QBDTNativeShell.Model): a plain stand-in for
// the product's screen/service assembly that the features bridge (040) drives. The shell window's options, and the
// sign-in a page needs (the host hands the chosen kind back in the options).
namespace QBDTNativeShell.Model
{
    /// <summary>The sign-in a shell page opens with.</summary>
    public enum NativeShellAuthType
    {
        None = 0,
        OII = 1,
        OIIWithMMA = 2,
        OIIExtendedSupport = 3,
        OIIExtendedSupportWithMMA = 4,
        Payments = 5,
        PaymentsHydrated = 6,
    }

    public class QBDTNativeShellOptions
    {
        public bool IsModal { get; set; }
        public bool SetLocalPluginJs { get; set; }
        public bool ShowNavBar { get; set; }
        public bool UseIE { get; set; }
        public string PluginURL { get; set; }
        public NativeShellAuthType AuthType { get; set; }
        public string WindowTitle { get; set; }
        public string ConfigKey { get; set; }
        public int NativeWindowHeight { get; set; }
        public int NativeWindowWidth { get; set; }
        public int PositionLeft { get; set; }
        public int PositionTop { get; set; }
        public bool AllowMove { get; set; }
        public string ExperimentName { get; set; }

        /// <summary>The sign-in of an OII (identity) page: with extended support and/or multi-factor (MMA) as required.</summary>
        public static int GetAuthTypeForOII(bool isExtendedSupportRequired, bool isMMARequired)
        {
            NativeShellAuthType type = isExtendedSupportRequired
                ? (isMMARequired ? NativeShellAuthType.OIIExtendedSupportWithMMA : NativeShellAuthType.OIIExtendedSupport)
                : (isMMARequired ? NativeShellAuthType.OIIWithMMA : NativeShellAuthType.OII);
            return (int)type;
        }

        /// <summary>The sign-in of a payments page, hydrated (opened signed in) when required.</summary>
        public static int GetAuthTypeForPayments(bool isHydrationRequired)
        {
            return (int)(isHydrationRequired ? NativeShellAuthType.PaymentsHydrated : NativeShellAuthType.Payments);
        }
    }
}
