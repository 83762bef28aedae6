/*
 * Declares a two-value flag, Create or Attach, for setting up shared memory.
 */
using System.Collections.Concurrent;
using System.IO.MemoryMappedFiles;
using System.Security.AccessControl;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.LocalService
{
    public enum SharedMemoryCreationFlag
    {
        Create,
        Attach,
    }
}
