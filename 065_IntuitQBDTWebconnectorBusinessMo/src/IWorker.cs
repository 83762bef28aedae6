/*
 * Describes a unit of work that Start begins and Dispose releases.
 */
using System;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core
{
    public interface IWorker : IDisposable
    {
        void Start();
    }
}
