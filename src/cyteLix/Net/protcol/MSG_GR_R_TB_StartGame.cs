/*
 * Decodes the game start message: the player count, the real player count, then one in-game byte
 * for each of six seats.
 */
using UnityEngine;

namespace cyteLix.Net.protcol
{
    public class MSG_GR_R_TB_StartGame : DataBase
    {
        public int iGamePlayNum;
        public int iRealPlayNum;// 真实玩家数量
        public byte[] bIsInGame = new byte[6];

        public MSG_GR_R_TB_StartGame()
            : base()
        {
        }

        protected override void UnPackBody()
        {
            iGamePlayNum = this.ReadInt();
            iRealPlayNum = this.ReadInt();
            for (int i = 0; i < bIsInGame.Length; ++i)
            {
                bIsInGame[i] = ReadByte();
            }
        }
    }
}
