/*
 * Sends and receives whole messages over a stream, each framed as a four-byte length followed by
 * the payload, so a reader can split messages sent back to back. WriteByte writes the prefix, the
 * payload and a flush. ReadByte reads the prefix, allocates an array of that size and fills it
 * through ReadFully, which loops because one Read may return fewer bytes than asked.
 */
using System;
using System.IO;

namespace MinoTia.aFine.NamedPipe
{
    /// <summary>
    /// 在流上收发整条消息:四字节长度加数据
    /// </summary>
    public class StreamByte
    {
        private Stream stream;

        public StreamByte(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// 写一条消息并刷新
        /// </summary>
        public void WriteByte(byte[] buffer)
        {
            // BitConverter writes the length in the machine's own byte order, so both ends must
            // share it; a 3-byte message goes out as 7 bytes.
            stream.Write(BitConverter.GetBytes(buffer.Length), 0, 4);
            stream.Write(buffer, 0, buffer.Length);
            stream.Flush();
        }

        /// <summary>
        /// 读一条完整的消息到新数组
        /// </summary>
        public void ReadByte(ref byte[] buffer)
        {
            byte[] length = new byte[4];
            ReadFully(length);
            // A zero length gives an empty array and reads nothing more; a negative prefix makes
            // the allocation throw.
            buffer = new byte[BitConverter.ToInt32(length, 0)];
            ReadFully(buffer);
        }

        private void ReadFully(byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                // The stream ended before the array filled, so the read throws rather than
                // returning a partial message.
                if (read == 0)
                {
                    throw new EndOfStreamException();
                }
                offset += read;
            }
        }
    }
}
