namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// The open company file and the product version the facts are reported for.
    /// </summary>
    public interface ICFMetadataProvider
    {
        string CompanyGUID { get; }

        string QBVersion { get; }
    }
}
