/*
 * Decodes a version reply holding a type int and a 20-byte version string.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GP_R_GetVersion : DataBase
    {
        public int iType;
        public string szMobileVer;

        /// <summary>
        /// Sets no header IDs, unlike the other messages here.
        /// </summary>
        public MSG_GP_R_GetVersion()
        {

        }

        override protected void UnPackBody()
        {
            this.iType = ReadInt();
            this.szMobileVer = this.ReadString(20);
        }
    }
}
