/*
 * Lets callers obtain a company-file lock for a session without naming the lock class.
 */
using Intuit.QBDT.Webconnector.QBConnector.SessionManagement;

namespace Intuit.QBDT.Webconnector.QBConnector
{
    public interface IQBFactory
    {
        IQBLock CreateQBLock(ISession connection);
    }
}
