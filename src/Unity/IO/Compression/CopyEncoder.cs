/*
 * Writes one stored (uncompressed) Deflate block: a three-bit header, padding to a byte boundary,
 * the length and its one's complement, then raw bytes copied from the input and consumed from it.
 */
using System;

namespace Unity.IO.Compression {
    internal class CopyEncoder {
        const int PaddingSize = 5;
        const int MaxUncompressedBlockSize = 65536;

        public CopyEncoder() { }

        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal) {
            int len = 0;
            if (input != null) {
                // Takes as many input bytes as fit in the output once PaddingSize and the pending
                // bit count are held back; with null input the block is written with length 0.
                len = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);
                if (len > (MaxUncompressedBlockSize-4)) {
                    len = (MaxUncompressedBlockSize-4); //if for some reason it is bigger, cap it.
                }
            }

            // Value 1 sets the final-block bit; the two type bits stay zero, which marks a stored
            // block.
            if (isFinal) {
                output.WriteBits(3, 1);
            }
            else {
                output.WriteBits(3, 0);
            }

            // Stored lengths must start on a byte boundary, so the leftover header bits are padded
            // out first.
            output.FlushBits();

            this.WriteLenNLen((ushort)len, output);

            if (input != null && len > 0) {
                output.WriteBytes(input.Buffer, input.StartIndex, len);
                input.ConsumeBytes(len);
            }
        }

        // 16 bits - length of data
        // 16 bits one's complement of length
        private void WriteLenNLen(ushort len, OutputBuffer output) {
            output.WriteUInt16(len);
            // Example: len 5 is 0x0005, so notLen is 0xFFFA.
            ushort notLen = (ushort)(~len);
            output.WriteUInt16(notLen);
        }
    }
}
