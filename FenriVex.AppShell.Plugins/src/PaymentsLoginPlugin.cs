namespace FenriVex.AppShell.Plugins
{
    /// <summary>
    /// Payments sign-in and linking (050 PaymentsIdentityManager.ShowLinkingPlugin runs
    /// "qbw:launch_appshell_plugin?pluginid=PaymentsLoginPlugin"). Its URL, window and sign-in kind come from the config
    /// section appshell_paymentsloginplugin.
    /// </summary>
    [AppShellPlugin("PaymentsLoginPlugin", "", "", "")]
    public class PaymentsLoginPlugin
    {
    }
}
