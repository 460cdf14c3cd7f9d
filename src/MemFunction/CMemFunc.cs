/*
 * Reads fixed-width integers and floats from byte arrays through BitConverter in the platform's
 * byte order. The _S variants also advance a cursor the caller holds. The class also computes the
 * keyed 32-bit MAC that the data tables compare.
 */
using System;
using UnityEngine;

namespace MemFunction
{
    internal class CMemFunc
    {
        /// <summary>
        /// Scratch buffers reused on every read, so one instance cannot serve two reads at once.
        /// Results are returned by value.
        /// </summary>
        byte[] m_byVlue1 = new byte[1];
        byte[] m_byVlue2 = new byte[2];
        byte[] m_byVlue3 = new byte[3];
        byte[] m_byVlue4 = new byte[4];
        byte[] m_byVlue6 = new byte[6];

        public CMemFunc()
        {

        }

        public Int16 MEM_ReadInt16(byte[] ptr, int offset)
        {
            System.Buffer.BlockCopy(ptr, offset, m_byVlue2, 0, 2);
            return System.BitConverter.ToInt16(m_byVlue2, 0);
        }

        public SByte MEM_ReadInt8(byte[] ptr, int offset)
        {
            System.Buffer.BlockCopy(ptr, offset, m_byVlue1, 0, 1);
            return (SByte)m_byVlue1[0];
        }

        public byte MEM_ReadUint8(byte[] ptr, int offset)
        {
            System.Buffer.BlockCopy(ptr, offset, m_byVlue1, 0, 1);
            return m_byVlue1[0];
        }

        public UInt16 MEM_ReadUint16(byte[] ptr, int offset)
        {
            System.Buffer.BlockCopy(ptr, offset, m_byVlue2, 0, 2);
            return System.BitConverter.ToUInt16(m_byVlue2, 0);
        }

        /// <summary>
        /// A fresh 4-byte buffer keeps the top byte zero, so the result ranges from 0 to 16777215.
        /// </summary>
        public uint MEM_ReadUint24(byte[] ptr, int offset)
        {
            uint n = 0;
            byte[] bytes = new byte[4];
            System.Buffer.BlockCopy(ptr, offset, bytes, 0, 3);
            n = System.BitConverter.ToUInt32(bytes, 0);

            return n;
        }

        /// <summary>
        /// Only bytes 0 to 2 of m_byVlue6 are ever written, so byte 3 stays zero.
        /// </summary>
        public uint MEM_ReadUint24_2(byte[] ptr, int offset)
        {
            System.Buffer.BlockCopy(ptr, offset, m_byVlue6, 0, 3);
            return System.BitConverter.ToUInt32(m_byVlue6, 0);
        }

        public UInt32 MEM_ReadUint32(byte[] ptr, int offset)
        {
            System.Buffer.BlockCopy(ptr, offset, m_byVlue4, 0, 4);
            return System.BitConverter.ToUInt32(m_byVlue4, 0);
        }

        public Int32 MEM_ReadInt32(byte[] ptr, int offset)
        {
            System.Buffer.BlockCopy(ptr, offset, m_byVlue4, 0, 4);
            return System.BitConverter.ToInt32(m_byVlue4, 0);
        }

        public float MEM_ReadFloat32(byte[] ptr, int offset)
        {
            System.Buffer.BlockCopy(ptr, offset, m_byVlue4, 0, 4);
            return System.BitConverter.ToSingle(m_byVlue4, 0);
        }

        public UInt16 MEM_ReadUint16_S(byte[] ptr, ref int offset)
        {
            UInt16 nRet = MEM_ReadUint16(ptr, offset);
            offset += 2;

            return nRet;
        }

        public uint MEM_ReadUint24_S(byte[] ptr, ref int offset)
        {
            uint nRet = MEM_ReadUint24(ptr, offset);
            offset += 3;

            return nRet;
        }

        public UInt32 MEM_ReadUint32_S(byte[] ptr, ref int offset)
        {
            UInt32 nRet = MEM_ReadUint32(ptr, offset);
            offset += 4;

            return nRet;
        }

        /// <summary>
        /// Moves the cursor without checking it against ptr.
        /// </summary>
        public void MEM_Skip_S(byte[] ptr, ref int offset, int nSize)
        {
            offset += nSize;
        }

        /// <summary>
        /// Steps 2 * len times, walking the message twice and cycling 4 key bytes. With len 0 it
        /// returns 0 without reading msg.
        /// </summary>
        public UInt32 MakeMAC(byte[] msg, int len, byte[] byBitMask)
        {
            UInt32 mac = 0;

            for (int i = 0; i < (len * 2); i++)
            {
                // Because + binds tighter than ^, each step XORs in ((mac << 4) + byte) ^ (key +
                // (mac >> 5)). The result wraps in unchecked arithmetic.
                mac ^= (mac << 4) + msg[i % len] ^ byBitMask[i % 4] + (mac >> 5);
            }

            return mac;
        }
    }
}
