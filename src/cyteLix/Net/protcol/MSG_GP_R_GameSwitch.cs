/*
 * Decodes the game switch reply (MAIN_MOBILE, assistant 5) into a fixed array of 100 flags, one
 * per body byte.
 */
using System;
using cyteLix.Net.protcol;

namespace cyteLix.Net.protcol
{
    public class MSG_GP_R_GameSwitch : DataBase
    {
        public char[] switchFlag = new char[100];
        
        public MSG_GP_R_GameSwitch()
        {
            header.bMainID = MAIN_ID.MAIN_MOBILE;
            header.bAssistantID = 5;
            header.bHandleCode = 0;
        }

        override protected void UnPackBody()
        {
            for (int i = 0; i < switchFlag.Length; ++i)
            {
                // Convert.ToChar maps each byte to the char with the same code, 0 to 255, so a
                // zero byte becomes the null char.
                switchFlag[i] = Convert.ToChar(ReadByte());
            }
            
        }
    }
}
