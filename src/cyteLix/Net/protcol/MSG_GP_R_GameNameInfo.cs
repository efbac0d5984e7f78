/*
 * Decodes the game name list reply (MAIN_HALL_INFO, assistant 2) into GameNameInfo entries. The
 * record count comes from the body length divided by a fixed 148-byte record size. Each record is
 * then read field by field, logged and appended to list.
 */
using System;
using System.Collections.Generic;

namespace cyteLix.Net.protcol
{
    public class GameNameInfo
    {
        public uint uSize;
        public uint bDataType;
        public uint uKindID;
        public uint uNameID;
        public string szGameName;
        public string szGameProcess;
        public uint m_uOnLineCount;
        public byte m_ISHContest;
    }

    public class MSG_GP_R_GameNameInfo : DataBase
    {
        public List<GameNameInfo> list = new List<GameNameInfo>();

        public MSG_GP_R_GameNameInfo()
        {
            header.bMainID = MAIN_ID.MAIN_HALL_INFO;
            header.bAssistantID = 2;
            header.bHandleCode = 0;
        }

        override protected void UnPackBody()
        {
            uint rec_len = 148; //暂时定义的，因为C#的结构体会增加内存的对齐字节，
            // For a 296-byte body, 296 / 148 gives 2 records; a remainder shorter than 148 bytes
            // is never read.
            uint rec_count = (header.uMessageSize - NetDefine.HEADER_LEN) / rec_len;
            for (UInt32 i = 0; i < rec_count; i++)
            {
                // Each record begins with a Pad(4) before uSize, so this call runs once per
                // record, not once per message.
                Pad(4);
                GameNameInfo rec = new GameNameInfo();
                rec.uSize = ReadUInt();
                rec.bDataType = ReadUInt();
                rec.uKindID = ReadUInt();
                rec.uNameID = ReadUInt();
                rec.szGameName = ReadString(61);
                rec.szGameProcess = ReadString(61);
                // Padding after the two 61-byte strings comes before the online count.
                Pad(4);
                rec.m_uOnLineCount = ReadUInt();
                rec.m_ISHContest = ReadByte();

                Console.WriteLine("游戏id:" + rec.uNameID  + " 名称：" + rec.szGameName);
                list.Add(rec);
            }
        }
    }
}
