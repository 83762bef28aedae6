namespace Intuit.QBDT.Webconnector.QBConnector
{
    /// <summary>
    /// A company-file lock held from creation until Dispose.
    /// </summary>
    public interface IQBLock : System.IDisposable
    {
    }
}
