/*
 * Creates a QBLock, whose constructor acquires the lock at once or throws QBFileLockException.
 */
using Intuit.QBDT.Webconnector.QBConnector.SessionManagement;

namespace Intuit.QBDT.Webconnector.QBConnector
{
	public class QBFactory : IQBFactory
    {
        public IQBLock CreateQBLock(ISession connection)
        {
            return new QBLock(connection);
        }
    }
}
