/*
 * Five uint fields kept in declared order by the Sequential layout, so marshaling produces a
 * 20-byte header.
 */
using System.Runtime.InteropServices;

namespace cyteLix.Net
{
    [StructLayout(LayoutKind.Sequential)] 
    public class Header
    {
        // 加入这条语句，确保地址是顺序排列的
        public uint uMessageSize;	// 数据信息只包括【包头长度[4]+包体长度】----必须是&h...
        public uint bMainID;		// 主类型
        public uint bAssistantID;	// 辅助类型
        public uint bHandleCode;	// 用户ID
        public uint bReserve;		// 保留字段
    }
}
