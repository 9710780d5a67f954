using System;

namespace Unity.IO.Compression {
    /// <summary>
    /// Writes bits, low bit first as deflate wants, and bytes into the buffer that UpdateBuffer hands
    /// over; BytesWritten tells how much of it is filled.
    /// </summary>
    internal class OutputBuffer {
        byte[] byteBuffer;
        int pos;
        uint bitBuf;
        int bitCount;

        public void UpdateBuffer(byte[] output) {
            byteBuffer = output;
            pos = 0;
        }

        public int BytesWritten { get { return pos; } }

        public int FreeBytes { get { return byteBuffer.Length - pos; } }

        public int BitsInBuffer { get { return bitCount; } }

        public void WriteBits(int n, uint bits) {
            bitBuf |= bits << bitCount;
            bitCount += n;
            while (bitCount >= 8) {
                byteBuffer[pos++] = (byte)bitBuf;
                bitBuf >>= 8;
                bitCount -= 8;
            }
        }

        // Pads the pending bits with zeros out to a byte boundary.
        public void FlushBits() {
            if (bitCount > 0) {
                byteBuffer[pos++] = (byte)bitBuf;
            }
            bitBuf = 0;
            bitCount = 0;
        }

        public void WriteUInt16(ushort value) {
            byteBuffer[pos++] = (byte)value;
            byteBuffer[pos++] = (byte)(value >> 8);
        }

        public void WriteBytes(byte[] bytes, int offset, int count) {
            Array.Copy(bytes, offset, byteBuffer, pos, count);
            pos += count;
        }
    }
}
