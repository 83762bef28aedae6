namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    using System.Net;

    // Gets the host name of the machine
    internal class MachineDetails
    {
        public string HostName { get; private set; }

        public static MachineDetails GetMachineDetails()
        {
            // Dns.GetHostName returns the local machine name, not a fully qualified name.
            return new MachineDetails {HostName = Dns.GetHostName()};
        }

    }
}
