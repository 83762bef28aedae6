/*
 * Read-only customer identifiers: customer number, firm and billing ZIP codes, and realm id.
 */
namespace Intuit.Applications.ProSeries.Utils.Ini.Interfaces
{
    public interface IOlacData
    {
        string CustomerNumber { get; }
        string PrimaryFirmZipCode { get; }
        string BillingZipCode { get; }
        string RealmId { get; }
    }
}
