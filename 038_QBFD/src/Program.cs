using System;
using System.Windows.Forms.Integration;
using ManagedCommon.Utils;

namespace QBFD
{
    /// <summary>
    /// Starts File Doctor: the wizard data with the installed program's path ([QBFD] InstallPath of the host settings) and no file chosen yet,
    /// the controller, the skinned form, and the tracking consent page (Window1) in it, which opens the wizard.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            WizardData data = new WizardData();
            data.QBInstallPath = HostSettings.Read("QBFD", "InstallPath");
            data.FileNameSelected = string.Empty;
            Controller controller = new Controller(data.QBInstallPath, ReqTest.QFD);
            data.wizController(ref controller);
            data.frm1 = new Form1(ref data);
            HostConsentPage(data);
            System.Windows.Forms.Application.Run(data.frm1);
        }

        // Kept apart from Main so that the form and controller exist before the WPF assemblies load.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void HostConsentPage(WizardData data)
        {
            new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
            ElementHost host = new ElementHost { Dock = System.Windows.Forms.DockStyle.Fill, Child = new Window1(ref data) };
            data.frm1.Controls.Add(host);
        }
    }
}
