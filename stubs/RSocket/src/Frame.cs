// Stand-in for the RSocket wire frames: one frame per WebSocket binary message,
//   [type: 1 byte][stream id: int32][metadata length: int32][metadata][data]
// Types follow RSocket's numbering. Used by RSocketClient and by the cloud stand-in (stubs/ICECloud).
using System;
using System.IO;
using System.Text;

namespace RSocket
{
    public enum FrameType : byte
    {
        Setup = 1,
        KeepAlive = 3,
        RequestResponse = 4,
        Payload = 10,
        Error = 11
    }

    public class Frame
    {
        public FrameType Type { get; set; }
        public int StreamId { get; set; }
        public byte[] Metadata { get; set; } = new byte[0];
        public byte[] Data { get; set; } = new byte[0];

        public Frame(FrameType type, int streamId, byte[] metadata, byte[] data)
        {
            Type = type;
            StreamId = streamId;
            Metadata = metadata ?? new byte[0];
            Data = data ?? new byte[0];
        }

        public Frame(FrameType type, int streamId, string metadata, string data)
            : this(type, streamId, Encoding.UTF8.GetBytes(metadata ?? ""), Encoding.UTF8.GetBytes(data ?? ""))
        {
        }

        public string MetadataText { get { return Encoding.UTF8.GetString(Metadata); } }

        public string DataText { get { return Encoding.UTF8.GetString(Data); } }

        public byte[] Encode()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            // BinaryWriter writes the integers little-endian, and the type takes a whole byte with
            // no flag bits. RSocket frames differ: they are big-endian, and the type is packed
            // beside ten flag bits after the stream id.
            writer.Write((byte)Type);
            writer.Write(StreamId);
            writer.Write(Metadata.Length);
            writer.Write(Metadata);
            writer.Write(Data);
            writer.Flush();
            return stream.ToArray();
        }

        /// <summary>Reads one frame; throws InvalidDataException when the bytes are not a frame.</summary>
        public static Frame Decode(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 9 || !Enum.IsDefined(typeof(FrameType), bytes[0]))
            {
                throw new InvalidDataException("Not an RSocket frame");
            }
            int streamId = BitConverter.ToInt32(bytes, 1);
            int metadataLength = BitConverter.ToInt32(bytes, 5);
            if (metadataLength < 0 || 9 + metadataLength > bytes.Length)
            {
                throw new InvalidDataException("Frame metadata length out of range");
            }
            var metadata = new byte[metadataLength];
            Array.Copy(bytes, 9, metadata, 0, metadataLength);
            var data = new byte[bytes.Length - 9 - metadataLength];
            Array.Copy(bytes, 9 + metadataLength, data, 0, data.Length);
            return new Frame((FrameType)bytes[0], streamId, metadata, data);
        }
    }
}
