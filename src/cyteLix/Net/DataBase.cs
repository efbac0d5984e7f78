/*
 * Builds and parses binary messages that consist of a 20-byte header of five 32-bit unsigned
 * fields followed by a body. Every read and write helper shares one buffer, bytes, and one cursor,
 * ipos. UnPack and Pack each reset the cursor to 0, handle the header, and then call the virtual
 * UnPackBody or PackBody so a subclass can read or write its own fields in sequence. Values are
 * little-endian on the wire. In the body, each multi-byte value is padded to its own size,
 * measured from the end of the header. A body must therefore be read with the same types, in the
 * same order, as it was written.
 */
using System;
using System.Text;

namespace cyteLix.Net
{
    public class DataBase
    {
        //数据包头 20个字节
        public const int HEAD_LEN = 20;
        /// <summary>
        /// Pack allocates MAX_SEND_SIZE + HEAD_LEN = 2064 bytes. Most write helpers catch an
        /// overrun and drop the value, but WriteInt16 and WriteFloat throw.
        /// </summary>
        public const int MAX_SEND_SIZE = 2044;

        /// <summary>
        /// 数据包头
        /// </summary>
        public Header header = new Header();

        //数据包
        public byte[] bytes;


        //当前解包位置
        private int ipos = 0;

        public DataBase()
        {
        }

        //解包
        protected virtual void UnPackBody()
        {

        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <returns></returns>
        public void UnPack(byte[] bs)
        {
            // Resetting the cursor lets one object be reused for another packet. The array
            // reference bs is stored rather than copied, and it becomes the source for every later
            // Read call.
            ipos = 0; //解包从开始
            bytes = bs;
            // The five header fields sit at offsets 0, 4, 8, 12 and 16. The cursor stays below
            // HEAD_LEN until the last one, so they get no alignment padding. If bs is shorter than
            // 20 bytes, the failing reads return 0 instead of throwing.
            header.uMessageSize = ReadUInt();
            header.bMainID = ReadUInt();
            header.bAssistantID = ReadUInt();
            header.bHandleCode = ReadUInt();
            header.bReserve = ReadUInt();
            // UnPackBody starts with the cursor at 20, which is both the body start and the origin
            // for all alignment.
            UnPackBody();
        }

        //打包
        protected virtual void PackBody()
        {

        }

        /// <summary>
        /// 打包
        /// </summary>
        /// <returns></returns>
        public void Pack()
        {
            ipos = 0; //打包从开始
            // A new array is zero-filled, which gives skipped padding bytes and the unused tail of
            // strings their zero value.
            bytes = new byte[MAX_SEND_SIZE + HEAD_LEN];
            // The first four bytes are kept free for the total size, which is only known after
            // PackBody has run.
            ipos = 4;
            WriteUInt(header.bMainID);
            WriteUInt(header.bAssistantID);
            WriteUInt(header.bHandleCode);
            WriteUInt(header.bReserve);
            PackBody();
            // The size is counted from offset 0, so it includes the header. For example, a body
            // with one byte then one int moves the cursor 20 → 21, pads to 24, then reaches 28, so
            // the size is 28.
            header.uMessageSize = (uint)ipos;
            int iEndPos = ipos;
            // Putting the cursor back to 0 makes WriteInt store the size in the first four bytes
            // with no alignment, since 0 is below HEAD_LEN. The cursor is left at 4 and the buffer
            // stays 2064 bytes long, so the used length is found only in uMessageSize or those
            // four bytes.
            ipos = 0;

            WriteInt(iEndPos);
        }


        //文件头部解码
        /// <summary>
        /// 读取UCHAR
        /// </summary>
        /// <returns></returns>
        protected byte ReadByte()
        {
            try
            {
                // Single bytes are never padded. An index past the end is caught and returns 0
                // without moving the cursor.
                byte result = bytes[ipos];
                ipos++;
                return result;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 读取UINT
        /// </summary>
        /// <returns></returns>
        protected uint ReadUInt()
        {
            try
            {
                // Padding example: after one byte at offset 20 the cursor is at 21, (21-20)%4 = 1,
                // so 3 bytes are skipped and the value is read at 24.
                if (ipos >= DataBase.HEAD_LEN) //从20以上的字节才用4字节对齐
                {
                    int pad = (ipos - DataBase.HEAD_LEN) % 4;
                    if (pad != 0)
                        ipos += 4 - pad;
                }

                byte[] tmp = new byte[4];
                // If fewer than four bytes remain, Array.Copy throws before ipos advances and the
                // catch returns 0. That 0 cannot be told apart from a real zero value.
                Array.Copy(bytes, ipos, tmp, 0, 4);
                ipos += 4;
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(tmp);
                }
                return BitConverter.ToUInt32(tmp, 0);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 读取INT
        /// </summary>
        /// <returns></returns>
        protected int ReadInt()
        {
            // Uses the same layout and failure rule as ReadUInt, but decodes the bytes as a signed
            // value.
            try
            {
                if (ipos >= DataBase.HEAD_LEN) //从20以上的字节才用4字节对齐
                {
                    int pad = (ipos - DataBase.HEAD_LEN) % 4;
                    if (pad != 0)
                        ipos += 4 - pad;
                }

                byte[] tmp = new byte[4];
                Array.Copy(bytes, ipos, tmp, 0, 4);
                ipos += 4;
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(tmp);
                }
                return BitConverter.ToInt32(tmp, 0);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 读取Int16
        /// </summary>
        /// <returns></returns>
        protected short ReadInt16()
        {
            // Aligned to 2 bytes. Unlike ReadInt, this method has no catch, so reading past the
            // end throws to the caller.
            if (ipos >= DataBase.HEAD_LEN) //从20以上的字节才用2字节对齐
            {
                int pad = (ipos - DataBase.HEAD_LEN) % 2;
                if (pad != 0)
                    ipos += 2 - pad;
            }

            byte[] tmp = new byte[2];
            Array.Copy(bytes, ipos, tmp, 0, 2);
            ipos += 2;
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(tmp);
            }
            return BitConverter.ToInt16(tmp, 0);
        }

        /// <summary>
        /// 读取long
        /// </summary>
        /// <returns></returns>
        protected long ReadInt64()
        {
            try
            {
                // Alignment is measured from the body start, not the buffer start. For example, at
                // cursor 24, (24-20)%8 = 4, so 4 bytes are skipped and the value is read at 28,
                // which is body offset 8.
                if (ipos >= DataBase.HEAD_LEN) //从20以上的字节才用8字节对齐
                {
                    int pad = (ipos - DataBase.HEAD_LEN) % 8;
                    if (pad != 0)
                        ipos += 8 - pad;
                }

                byte[] tmp = new byte[8];
                Array.Copy(bytes, ipos, tmp, 0, 8);
                ipos += 8;
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(tmp);
                }
                return BitConverter.ToInt64(tmp, 0);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 读取int的定长数组
        /// </summary>
        /// <param name="len"></param>
        /// <returns></returns>
        protected int[] ReadIntAry(int len)
        {
            // Each element goes through ReadInt, so it gets the same alignment and the same 0 on
            // failure. A len of 0 returns an empty array.
            int[] result = new int[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ReadInt();
            }
            return result;
        }

        /// <summary>
        /// 读取Int64的定长数组
        /// </summary>
        /// <param name="len"></param>
        /// <returns></returns>
        protected long[] ReadInt64Ary(int len)
        {
            // After the first element, no further padding is needed, because each 8-byte element
            // ends on an 8-byte boundary of the body.
            long[] result = new long[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = ReadInt64();
            }
            return result;
        }

        /// <summary>
        /// 读取FLOAT
        /// </summary>
        /// <returns></returns>
        protected float ReadFloat()
        {
            // This method has no catch, so reading past the end throws.
            if (ipos >= DataBase.HEAD_LEN) //从20以上的字节才用4字节对齐
            {
                int pad = (ipos - DataBase.HEAD_LEN) % 4;
                if (pad != 0)
                    ipos += 4 - pad;
            }

            byte[] tmp = new byte[4];
            Array.Copy(bytes, ipos, tmp, 0, 4);
            ipos += 4;
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(tmp);
            }
            return BitConverter.ToSingle(tmp, 0);
        }

        /// <summary>
        /// 读取DOUBLE
        /// </summary>
        /// <returns></returns>
        protected double ReadDouble()
        {
            try
            {
                // Follows the same alignment and failure rule as ReadInt64.
                if (ipos >= DataBase.HEAD_LEN) //从20以上的字节才用8字节对齐
                {
                    int pad = (ipos - DataBase.HEAD_LEN) % 8;
                    if (pad != 0)
                        ipos += 8 - pad;
                }

                byte[] tmp = new byte[8];
                Array.Copy(bytes, ipos, tmp, 0, 8);
                ipos += 8;
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(tmp);
                }
                return BitConverter.ToDouble(tmp, 0);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 读取指定长度的字符串
        /// </summary>
        /// <param name="iLen"></param>
        /// <returns></returns>
        protected string ReadString(int iLen)
        {
            try         
            {
                string strResult = string.Empty;

                // Strings are fixed-width fields with no alignment. For example, iLen 8 over
                // 'a','b' and six zero bytes returns "ab" and advances the cursor by 8. If the
                // copy fails, the cursor stays where it was. A decoding failure happens after the
                // cursor has already moved, and still returns an empty string.
                byte[] tmp = new byte[iLen];
                Array.Copy(bytes, ipos, tmp, 0, iLen);
                ipos += iLen;

                // Trailing NULs are dropped first. Then the text is cut at the first NUL, so bytes
                // after a terminator are dropped.
                strResult = System.Text.Encoding.GetEncoding("GB2312").GetString(tmp).TrimEnd((Char)0);
                int index = strResult.IndexOf('\0');
                if (index >= 0)
                {
                    strResult = strResult.Substring(0, index);
                }

                return strResult;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        //文件头部编码

        /// <summary>
        /// 写入UCHAR
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected void WriteByte(byte value)
        {
            try
            {
                // No padding is applied. A write past the buffer end is dropped and the cursor
                // does not move.
                bytes[ipos] = value;
                ipos++;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 写入INT
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected void WriteInt(int value)
        {
            try
            {
                // Uses the same alignment rule as the readers, so PackBody and UnPackBody stay in
                // step as long as they call matching types in the same order.
                if (ipos >= DataBase.HEAD_LEN) //从20以上的字节才用4字节对齐
                {
                    int pad = (ipos - DataBase.HEAD_LEN) % 4;
                    if (pad != 0)
                        ipos += 4 - pad;
                }

                // GetBytes returns host byte order. Reversing on big-endian hosts keeps the wire
                // little-endian, matching the readers.
                byte[] tmp = BitConverter.GetBytes(value);
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(tmp);
                }
                Array.Copy(tmp, 0, bytes, ipos, 4);
                ipos += 4;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 写入int16
        /// </summary>
        /// <param name="value"></param>
        protected void WriteInt16(short value)
        {
            // Neither this method nor WriteFloat has a catch, so writing past the buffer end
            // throws out of PackBody.
            if (ipos >= DataBase.HEAD_LEN) //从20以上的字节才用2字节对齐
            {
                int pad = (ipos - DataBase.HEAD_LEN) % 2;
                if (pad != 0)
                    ipos += 2 - pad;
            }

            byte[] tmp = BitConverter.GetBytes(value);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(tmp);
            }
            Array.Copy(tmp, 0, bytes, ipos, 2);
            ipos += 2;
        }

        /// <summary>
        /// 写入long
        /// </summary>
        /// <param name="value"></param>
        protected void WriteInt64(long value)
        {
            try
            {
                // At cursor 28, (28-20)%8 = 0, so there is no gap. At cursor 24 the value is
                // written at 28, and the four skipped bytes keep the buffer's zeros.
                if (ipos >= DataBase.HEAD_LEN) //从20以上的字节才用8字节对齐
                {
                    int pad = (ipos - DataBase.HEAD_LEN) % 8;
                    if (pad != 0)
                        ipos += 8 - pad;
                }

                byte[] tmp = BitConverter.GetBytes(value);
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(tmp);
                }
                Array.Copy(tmp, 0, bytes, ipos, 8);
                ipos += 8;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 写入FLOAT
        /// </summary>
        /// <param name="value"></param>
        protected void WriteFloat(float value)
        {
            if (ipos >= DataBase.HEAD_LEN) //从20以上的字节才用4字节对齐
            {
                int pad = (ipos - DataBase.HEAD_LEN) % 4;
                if (pad != 0)
                    ipos += 4 - pad;
            }

            byte[] tmp = BitConverter.GetBytes(value);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(tmp);
            }
            Array.Copy(tmp, 0, bytes, ipos, 4);
            ipos += 4;
        }

        /// <summary>
        /// 写入DOUBLE
        /// </summary>
        /// <param name="value"></param>
        protected void WriteDouble(double value)
        {
            try
            {
                if (ipos >= DataBase.HEAD_LEN) //从20以上的字节才用8字节对齐
                {
                    int pad = (ipos - DataBase.HEAD_LEN) % 8;
                    if (pad != 0)
                        ipos += 8 - pad;
                }

                byte[] tmp = BitConverter.GetBytes(value);
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(tmp);
                }
                Array.Copy(tmp, 0, bytes, ipos, 8);
                ipos += 8;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 写入UINT
        /// </summary>
        /// <param name="value"></param>
        protected void WriteUInt(uint value)
        {
            try
            {
                // Pack uses this method for the header fields at offsets 4 to 16, where no
                // alignment applies.
                if (ipos >= DataBase.HEAD_LEN) //从20以上的字节才用4字节对齐
                {
                    int pad = (ipos - DataBase.HEAD_LEN) % 4;
                    if (pad != 0)
                        ipos += 4 - pad;
                }

                byte[] tmp = BitConverter.GetBytes(value);
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(tmp);
                }
                Array.Copy(tmp, 0, bytes, ipos, 4);
                ipos += 4;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 写入定长字符串
        /// </summary>
        /// <param name="s"></param>
        /// <param name="iLen"></param>
        protected void WriteString(string s, int iLen)
        {
            try
            {
                // The GB2312 bytes are copied as they are, cut to leave room for a terminator; the
                // zeroed buffer supplies the NUL padding up to iLen. A null string is written empty.
                byte[] tmp = System.Text.Encoding.GetEncoding("GB2312").GetBytes(s ?? string.Empty);
                // For example, s "hello" with iLen 4 copies "hel", leaves byte 3 as zero, and
                // advances the cursor by 4. An iLen of 0 makes the copy length -1, which throws.
                // The catch then leaves the cursor where it was.
                Array.Copy(tmp, 0, bytes, ipos, Math.Min(tmp.Length, iLen - 1));
                ipos += iLen;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 字节对齐
        /// </summary>
        /// <param name="iMod"></param>
        protected void Pad(int iMod)
        {
            // Lets a subclass add padding without reading or writing a value. An iMod of 0 divides
            // by zero once the cursor is inside the body.
            if (ipos >= DataBase.HEAD_LEN) //从20以上的字节才按iMod字节对齐
            {
                int pad = (ipos - DataBase.HEAD_LEN) % iMod;
                if (pad != 0)
                    ipos += iMod - pad;
            }
        }

        /// <summary>
        /// 跳到某个位置
        /// </summary>
        /// <param name="iPos1"></param>
        protected void SkipTo(int iPos1)
        {
            // Sets an absolute buffer offset, counted from the start of the header, with no bounds
            // check. Later aligned reads and writes still pad relative to HEAD_LEN.
            ipos = iPos1;
        }
    }
}
