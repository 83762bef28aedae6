namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    using System.IO;

    /// <summary>
    /// Context/identifier/value entries recorded during a run and dumped as XML at its end.
    /// </summary>
    public interface IEngineDiagnostics
    {
        void AddEntry(string context, string identifier, string value);

        void DumpToStream(Stream stream);
    }
}
