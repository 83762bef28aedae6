/*
 * Converts message text to and from UTF-8 bytes. A null string serializes to an empty sequence.
 * DeSerialize copies a possibly multi-segment sequence into one array before decoding it.
 */
using System.Buffers;
using System.Text;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    /// <summary>
    /// Messages as UTF-8 text.
    /// </summary>
    public class StringSerializer : ISerializer<string>
    {
        public ReadOnlySequence<byte> Serialize(string data)
        {
            return new ReadOnlySequence<byte>(Encoding.UTF8.GetBytes(data ?? string.Empty));
        }

        public string DeSerialize(ReadOnlySequence<byte> data)
        {
            return Encoding.UTF8.GetString(data.ToArray());
        }
    }
}
