/*
 * Persist takes no arguments, so an implementation writes what it already holds.
 */
namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    public interface IFactPersistor
    {
        void Persist();
    }
}
