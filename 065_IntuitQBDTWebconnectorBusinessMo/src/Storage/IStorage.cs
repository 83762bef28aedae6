/*
 * Describes a generic store where Store saves content under a key and Get returns it.
 */
namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Storage
{
    public interface IStorage<T>
    {
        void Store(string key, T content);

        T Get(string key);
    }
}
