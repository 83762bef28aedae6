/*
 * Payload that carries a realm id for the ConnectionAlive liveness command.
 */
namespace Intuit.QBDT.WebconnectorBridge.BusinessModel.LocalService
{
    public class ConnectionAlive
    {
        public string RealmId { get; set; }
    }
}
