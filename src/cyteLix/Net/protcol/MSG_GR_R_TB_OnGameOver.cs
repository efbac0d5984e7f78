/*
 * Decodes the end-of-game message for six seats. It reads six int shapes, two 6-by-5 card tables
 * row by row, six 64-bit amounts after Pad(8), then a count byte and six per-seat bytes.
 */
namespace cyteLix.Net.protcol
{
    public class MSG_GR_R_TB_OnGameOver : DataBase
    {
        public int[] iCardShape = new int[6];
        public byte[,] byDownCard = new byte[6, 5];
        public byte[,] byUCard = new byte[6, 5];
        public long[] iMoney = new long[6];
        public byte byCowUserNum;
        public byte[] bIsCowUser = new byte[6];
        public MSG_GR_R_TB_OnGameOver()
        {
        }

        protected override void UnPackBody()
        {
            for (int i = 0; i < iCardShape.Length; ++i)
            {
                iCardShape[i] = this.ReadInt();
            }
            for (int i = 0; i < 6; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    byDownCard[i, j] = ReadByte();
                }
            }
            for (int i = 0; i < 6; ++i)
            {
                for (int j = 0; j < 5; ++j)
                {
                    byUCard[i, j] = ReadByte();
                }
            }

            // Reads of iMoney and of every field after it depend on this Pad call. Removing it or
            // changing its size shifts them all.
            this.Pad(8);
            for (int i = 0; i < iMoney.Length; ++i)
            {
                iMoney[i] = this.ReadInt64();
            }
            byCowUserNum = ReadByte();
            for (int i = 0; i < bIsCowUser.Length; ++i)
            {
                bIsCowUser[i] = ReadByte();
            }
        }
    }
}
