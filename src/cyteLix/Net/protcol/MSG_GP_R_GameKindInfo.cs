/*
 * Decodes the game kind list reply (MAIN_HALL_INFO, assistant 1) into GameKindRec entries. The
 * body holds back-to-back records of a fixed 80 bytes. UnPackBody derives the record count from
 * the header's message size, reads each record's fields in order, logs it to the console and
 * appends it to list.
 */
using System;
using System.Collections.Generic;

namespace cyteLix.Net.protcol
{
    public class GameKindRec
    {
        public uint uSize;
        public uint bDataType;
        public uint uKindID;
        public string szKindName;
        public uint uParentKindID;
    } 

    public class MSG_GP_R_GameKindInfo : DataBase
    {
        public List<GameKindRec> list = new List<GameKindRec>();

        public MSG_GP_R_GameKindInfo()
        {
            header.bMainID = MAIN_ID.MAIN_HALL_INFO;
            header.bAssistantID = 1;
            header.bHandleCode = 0;
        }

        override protected void UnPackBody()
        {                   
            // The 80 bytes per record cover three uints, the 61-byte name, the Pad before the last
            // uint and the parent ID; this value must change if the record layout does.
            uint rec_len = 80; //暂时定义的，因为C#的结构体会增加内存的对齐字节，
            // Integer division drops any partial record: with a 250-byte body after the header,
            // 250 / 80 gives 3 records and the last 10 bytes are ignored.
            uint rec_count = (header.uMessageSize - NetDefine.HEADER_LEN) / rec_len;
            
            for (UInt32 i = 0; i < rec_count; i++)
            {
                GameKindRec rec = new GameKindRec();
                rec.uSize = ReadUInt();
                rec.bDataType = ReadUInt();
                rec.uKindID = ReadUInt();
                rec.szKindName = ReadString(61);
                // Padding between the 61-byte name and uParentKindID; without it the parent ID
                // would be read from the wrong offset.
                Pad(4);
                rec.uParentKindID = ReadUInt();

                Console.WriteLine("类型id:" + rec.uKindID + " 名称：" + rec.szKindName);
                list.Add(rec);
            }
        }
    }
}
