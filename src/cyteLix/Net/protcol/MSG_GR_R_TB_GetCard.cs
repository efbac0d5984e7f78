/*
 * Decodes a message of six rows of five card bytes, read row by row, then six ints after Pad(4).
 * The constructor sets no header IDs and there is no PackBody override, so only the decode side is
 * defined here.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GR_R_TB_GetCard : DataBase
    {
        public int[] iUCCount = new int[6];
		public byte[,] byUCard = new byte[6, 5];

        public MSG_GR_R_TB_GetCard()
        {
        }

        protected override void UnPackBody()
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    byUCard[i, j] = ReadByte();
                }
            }
            Pad(4);
            for (int i = 0; i < iUCCount.Length; i++)
            {
                iUCCount[i] = ReadInt();
            }

        }

    }
}
