// Stand-in for the Unity.IO.Compression library: DeflateStream hands the work to System.IO.Compression; OutputBuffer and DeflateInput serve the encoders.
using System;
using System.IO;

namespace Unity.IO.Compression
{
    public enum CompressionMode { Decompress = 0, Compress = 1 }

    public class DeflateStream : Stream
    {
        readonly System.IO.Compression.DeflateStream m_inner;
        public DeflateStream(Stream stream, CompressionMode mode) : this(stream, mode, false) { }
        public DeflateStream(Stream stream, CompressionMode mode, bool leaveOpen)
        {
            m_inner = new System.IO.Compression.DeflateStream(stream, mode == CompressionMode.Compress ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress, leaveOpen);
        }
        public override bool CanRead => m_inner.CanRead;
        public override bool CanWrite => m_inner.CanWrite;
        public override bool CanSeek => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush() => m_inner.Flush();
        public override int Read(byte[] array, int offset, int count) => m_inner.Read(array, offset, count);
        public override void Write(byte[] array, int offset, int count) => m_inner.Write(array, offset, count);
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        protected override void Dispose(bool disposing) { if (disposing) m_inner.Dispose(); base.Dispose(disposing); }
    }

    // Bytes waiting to be encoded.
    public class DeflateInput
    {
        public byte[] Buffer { get; set; }
        public int Count { get; set; }
        public int StartIndex { get; set; }
        public void ConsumeBytes(int n) { StartIndex += n; Count -= n; }
    }

    // Writes bits (least significant first) and bytes into the output array.
    public class OutputBuffer
    {
        byte[] m_out;
        int m_pos;
        uint m_bitBuf;
        int m_bitCount;
        public void UpdateBuffer(byte[] output) { m_out = output; m_pos = 0; }
        public int FreeBytes => m_out.Length - m_pos;
        public int BitsInBuffer => m_bitCount / 8 + 1;
        public void WriteUInt16(ushort value) { m_out[m_pos++] = (byte)value; m_out[m_pos++] = (byte)(value >> 8); }
        public void WriteBits(int n, uint bits)
        {
            m_bitBuf |= bits << m_bitCount;
            m_bitCount += n;
            if (m_bitCount >= 16) { m_out[m_pos++] = (byte)m_bitBuf; m_out[m_pos++] = (byte)(m_bitBuf >> 8); m_bitCount -= 16; m_bitBuf >>= 16; }
        }
        public void FlushBits()
        {
            while (m_bitCount >= 8) { m_out[m_pos++] = (byte)m_bitBuf; m_bitCount -= 8; m_bitBuf >>= 8; }
            if (m_bitCount > 0) { m_out[m_pos++] = (byte)m_bitBuf; m_bitBuf = 0; m_bitCount = 0; }
        }
        public void WriteBytes(byte[] byteArray, int offset, int count)
        {
            if (m_bitCount == 0) { Array.Copy(byteArray, offset, m_out, m_pos, count); m_pos += count; }
            else for (int i = 0; i < count; i++) WriteBits(8, byteArray[offset + i]);
        }
    }
}
