namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Storage
{
    /// <summary>
    /// String storage kept in files, one file per key.
    /// </summary>
    public interface IFileStorage : IStorage<string>
    {
    }
}
