/*
 * Decodes the room list reply (MAIN_HALL_INFO, assistant 3), which starts with the kind and name
 * IDs and continues with fixed 240-byte RoomInfoRec records. UnPackBody reads the two IDs and
 * derives the record count from the message size. It then reads each record field by field, with
 * Pad calls where the field types change. After each record it jumps to the computed start of the
 * next one, so the stride stays 240 bytes however many bytes the field reads consumed.
 */
using System;
using System.Collections.Generic;
using cyteLix.Net.protcol;

namespace cyteLix.Net.protcol
{
    /// <summary>
    /// One room entry; MSG_GP_R_RoomListInfo.UnPackBody assigns its fields in declaration order.
    /// </summary>
    public class RoomInfoRec
    {
        public uint uSize;
        public uint bDataType;
        public uint uComType;
        public uint uKindID;
        public uint uNameID;
        public uint uRoomID;
        public uint uPeopleCount;
        public uint uDeskPeople;
        public uint uDeskCount;
        public uint uServicePort;
        public string szServiceIP;
        public string szGameRoomName;
        public int uVirtualUser;
        public int uVirtualGameTime;
        public uint uVer;
        public uint dwRoomRule;
        public Byte bVIPRoom;
        public int iContestID;
        public long i64TimeStart;
        public long i64TimeEnd;
        public int iLeaseID;
        public long i64LeaseTimeStart;
        public long i64LeaseTimeEnd;
        public uint uBattleRoomID;
        /// <summary>
        /// Fixed at 31 bytes; the read loop uses the array's length, so resizing it changes how
        /// many bytes each record reads.
        /// </summary>
        public byte[] szBattleGameTable = new byte[31];
        public byte bHasPassword;
        public uint dwTax;
        public int iAgencyID;//房间所属的代理商ID，-1表示没用代理商
    }

    /// <summary>
    /// 每个房间里面的信息 //这个结构体不能使用自动对齐（sequential 更好），否则需要注意对齐问题，后市不用
    /// </summary>
    public class MSG_GP_R_RoomListInfo : DataBase
    {
        /// <summary>
        /// Read before the records; these 8 bytes are why the record count subtracts 8 and the skip
        /// offset adds 8.
        /// </summary>
        public uint uKindID;
        public uint uNameID;
        public List<RoomInfoRec> list = new List<RoomInfoRec>();

        public MSG_GP_R_RoomListInfo()
        {
            header.bMainID = MAIN_ID.MAIN_HALL_INFO;
            header.bAssistantID = 3;
            header.bHandleCode = 0;
        }

        override protected void UnPackBody()
        {
            uKindID = ReadUInt();
            uNameID = ReadUInt();
            uint rec_len = 240; //暂时定义的，因为C#的结构体会增加内存的对齐字节，
            // Example: a message of HEADER_LEN + 8 + 500 bytes gives 500 / 240 = 2 records, and
            // the 20 leftover bytes are not read.
            uint rec_count = (header.uMessageSize - NetDefine.HEADER_LEN - 8) / rec_len;
            for (UInt32 i = 0; i < rec_count; i++)
            {
                RoomInfoRec rec = new RoomInfoRec();
                rec.uSize = ReadUInt();
                rec.bDataType = ReadUInt();
                rec.uComType = ReadUInt();
                rec.uKindID = ReadUInt();
                rec.uNameID = ReadUInt();
                rec.uRoomID = ReadUInt();
                rec.uPeopleCount = ReadUInt();
                rec.uDeskPeople = ReadUInt();
                rec.uDeskCount = ReadUInt();
                rec.uServicePort = ReadUInt();
                // The service IP is a 25-byte string and the room name a 61-byte one, followed by
                // padding before the virtual user count.
                rec.szServiceIP = ReadString(25);
                rec.szGameRoomName = ReadString(61);
                Pad(4);
                rec.uVirtualUser = ReadInt();
                rec.uVirtualGameTime = ReadInt();
                rec.uVer = ReadUInt();
                rec.dwRoomRule = ReadUInt();
                rec.bVIPRoom = ReadByte();
                Pad(4);
                rec.iContestID = ReadInt();
                // Pad(8) comes after a 4-byte int and before each pair of 64-bit times.
                Pad(8);
                rec.i64TimeStart = ReadInt64();
                rec.i64TimeEnd = ReadInt64();
                rec.iLeaseID = ReadInt();
                Pad(8);
                rec.i64LeaseTimeStart = ReadInt64();
                rec.i64LeaseTimeEnd = ReadInt64();
                rec.uBattleRoomID = ReadUInt();
                for (int j = 0; j < rec.szBattleGameTable.Length; ++j)
                {
                    rec.szBattleGameTable[j] = ReadByte();
                }
                rec.bHasPassword = ReadByte();
                // A Pad(4) follows the password flag, before the tax value.
                Pad(4);
                rec.dwTax = ReadUInt();
                rec.iAgencyID = ReadInt();

                list.Add(rec);
                // Offset of the next record, counted from the start of the message: for i = 0 it
                // is HEADER_LEN + 8 + 240, the end of the first record.
                uint skip = NetDefine.HEADER_LEN + 8 + rec_len * (i + 1);

                SkipTo((int)skip);
            }
        }
    }
}
