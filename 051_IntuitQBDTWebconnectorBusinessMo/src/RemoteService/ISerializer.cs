/*
 * Converts values of T to and from read-only byte sequences.
 */
using System.Buffers;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    public interface ISerializer<T>
    {
        ReadOnlySequence<byte> Serialize(T data);

        T DeSerialize(ReadOnlySequence<byte> data);
    }
}
