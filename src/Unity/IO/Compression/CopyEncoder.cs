/*
 * Writes deflate stored blocks. Each block is a three-bit header carrying the final flag, a flush
 * to a byte boundary, the 16-bit length and its one's complement, then the raw input bytes.
 */
namespace Unity.IO.Compression
{
    using System;

    internal class CopyEncoder
    {
        private const int MaxUncompressedBlockSize = 0x10000;
        private const int PaddingSize = 5;

        public CopyEncoder()
        {
        }

        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            int num = 0;
            if (input != null)
            {
                // Leaves 5 bytes for the header byte and the two length fields, then caps the
                // block at 0xfffb (65531) bytes.
                num = Math.Min(input.Count, output.FreeBytes - 5 - output.BitsInBuffer);
                if (num > 0xfffb)
                {
                    num = 0xfffb;
                }
            }
            if (isFinal)
            {
                // The value 1 in three bits sets the final flag with block type zero, which marks
                // a stored block.
                output.WriteBits(3, 1);
            }
            else
            {
                output.WriteBits(3, 0);
            }
            output.FlushBits();
            this.WriteLenNLen((ushort) num, output);
            if ((input != null) && (num > 0))
            {
                output.WriteBytes(input.Buffer, input.StartIndex, num);
                // Consumed only after copying, so a zero-length block leaves the input untouched.
                input.ConsumeBytes(num);
            }
        }

        private void WriteLenNLen(ushort len, OutputBuffer output)
        {
            output.WriteUInt16(len);
            // E.g. len 10 writes 0x000A, then 0xFFF5.
            output.WriteUInt16((ushort) ~len);
        }
    }
}
