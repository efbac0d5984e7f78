//斗牛通比玩家当前游戏状态
public enum GameState_TB
{
    /// <summary>
    /// The values are explicit, so renumbering changes their integer form wherever it is stored or
    /// sent.
    /// </summary>
    WaitForAgree = 0, //等待准备
    WaitForShowCard= 1, //等待摊牌
};
