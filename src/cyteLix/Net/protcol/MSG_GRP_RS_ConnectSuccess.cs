/*
 * Defines the fish-game room messages. Classes that override UnPackBody read their fields from the
 * incoming body in wire order; classes that override PackBody write them for sending; and the
 * constructors stamp the header with the main and assistant IDs that pick the message type. Most
 * use PMessageID.C_BEHAVIOR_ID as main ID, while the connect, force-exit, config and
 * server-message classes use other IDs. The order, width and fixed array counts of each read or
 * write are the layout, so changing one shifts every field after it. MSG_GR_R_FishGameConfig also
 * fills a separate MSG_GR_R_FishGameStatus object, and MSG_GR_R_TaskFishProgress fills an array of
 * TaskFishProgress records.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Text;
#endregion
namespace cyteLix.Net.protcol
{
    /// <summary>
    /// Only decoded: PackBody writes nothing, and this class has no constructor that sets header
    /// IDs.
    /// </summary>
    public class MSG_GRP_RS_ConnectSuccess : DataBase
    {
        #region Protected
        protected override void PackBody()
        {
        }

        protected override void UnPackBody()
        {
            // Reads two version bytes, then two reserved bytes written by index into the existing
            // bReserve array, then the 64-bit check code. bReserve must keep at least two
            // elements, or the indexed writes throw.
            bMaxVer = ReadByte();
            bLessVer = ReadByte();
            bReserve[0] = ReadByte();
            bReserve[1] = ReadByte();
            i64CheckCode = ReadInt64();
        }
        #endregion
        #region Methods
        #endregion
        #region Members
        public byte bMaxVer;
        public byte bLessVer;
        public Int64 i64CheckCode;
        /// <summary>
        /// Two slots, because UnPackBody fills indexes 0 and 1 in place instead of creating a new
        /// array.
        /// </summary>
        public byte[] bReserve = new byte[2] ;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GRP_S_ForceExit : DataBase
    {
        #region Protected
        /// <summary>
        /// The body is empty, so the message consists only of its header: main ID
        /// MDM_GR_GAME_MESSAGE_1 with assistant ID 3.
        /// </summary>
        protected override void PackBody()
        {
        }
        #endregion
        #region Methods
        public MSG_GRP_S_ForceExit()
        {
            header.bMainID = PMessageID.MDM_GR_GAME_MESSAGE_1;
            header.bAssistantID = 3;
            header.bHandleCode = 0;
        }

        #endregion
        #region Members
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_CatchFish : DataBase
    {
        #region Protected

        /// <summary>
        /// Field order is 16-bit chair, fish id, fish kind, flag byte, then 64-bit score. The kind
        /// arrives as an int and is mapped through EnumHandler.GetFishEnum. isIon is true only when
        /// the byte is exactly 1, so 0 and 2 both give false.
        /// </summary>
        protected override void UnPackBody()
        {
            chairID = ReadInt16();
            fishID = ReadInt();
            fishKind = EnumHandler.GetFishEnum(ReadInt());
            isIon = (ReadByte() == 1);
            fishScore = ReadInt64();
        }
        #endregion


        #region Methods
        public MSG_GR_R_CatchFish()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_CATCH_FISH;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        public int fishID;
        public FishKind fishKind;
        public bool isIon;
        public Int64 fishScore;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_CatchRangeFish : DataBase
    {
        #region Protected

        /// <summary>
        /// Reads chair, fish id and bullet multiple in that order. MSG_GR_S_CatchRangeFish writes
        /// the multiple before the fish id, so the send and receive layouts differ.
        /// </summary>
        protected override void UnPackBody()
        {
            chairID = ReadInt16();
            fishID = ReadInt();
            bullet_mulriple = ReadInt();
        }
        #endregion
        #region Methods
        public MSG_GR_R_CatchRangeFish()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_CATCH_RANGE_FISH;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        public int fishID;
        public int bullet_mulriple;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_CatchRangeFishResult : DataBase
    {
        #region Protected

        protected override void UnPackBody()
        {
            chairID = ReadInt16();
            fishID = ReadInt();
            fishScore = ReadInt64();
            catchFishCount = ReadInt();
            // Reads all MAXCATCHFISHCOUNT slots whatever catchFishCount holds. Nothing here trims
            // the array to that count.
            catchFishIDAry = ReadIntAry(FishGameBaseHandler.MAXCATCHFISHCOUNT);
        }
        #endregion
        #region Methods
        public MSG_GR_R_CatchRangeFishResult()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_CATCH_RANGE_FISH_RESULT;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        public int fishID;
        public Int64 fishScore;
        public int catchFishCount;
        /// <summary>
        /// Sized to match the read length. UnPackBody replaces it with the ReadIntAry result, so
        /// the initial array is only a default.
        /// </summary>
        public int[] catchFishIDAry = new int[FishGameBaseHandler.MAXCATCHFISHCOUNT];
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_DisPlayLK : DataBase
    {
        #region Protected

        /// <summary>
        /// Reads a 16-bit chair, then the fish id and the multiplier as ints.
        /// </summary>
        protected override void UnPackBody()
        {
            chairID = ReadInt16();
            fishID = ReadInt();
            fishMul = ReadInt();
        }
        #endregion
        #region Methods
        public MSG_GR_R_DisPlayLK()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_DISPLAYLK;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        public int fishID;
        public int fishMul;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_ExchangeFishScore : DataBase
    {
        #region Protected

        protected override void UnPackBody()
        {
            // One 16-bit chair followed by two 64-bit values, with swapFishScore read before
            // exFishScore.
            chairID = ReadInt16();
            swapFishScore = ReadInt64();
            exFishScore = ReadInt64();
        }
        #endregion
        #region Methods
        public MSG_GR_R_ExchangeFishScore()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_EXCHANGE_FISHSCORE;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        public Int64 swapFishScore;
        public Int64 exFishScore;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_FangFen : DataBase
    {
        #region Protected
        
        protected override void UnPackBody()
        {
            // Unlike most score fields in these messages, fishScore is read here as a 32-bit int,
            // not an Int64.
            chairID = ReadInt16();
            mul = ReadInt();
            fishType = ReadInt();
            fishScore = ReadInt();
        }
        #endregion


        #region Methods
        public MSG_GR_R_FangFen()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_PUTSCORE;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        public int mul;
        public int fishType;
        public int fishScore;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_FishGameConfig : DataBase
    {
        #region Protected

        /// <summary>
        /// Reads a long fixed layout in this sequence: five scalar settings; bomb height and then
        /// width (the reverse of their declaration order); the MAXFISHCOUNT-long multiplier array;
        /// three max-multiplier ints; four more MAXFISHCOUNT-long arrays; two BULLETCOUNT-long
        /// arrays; a game-status block; and a trailing flag byte. Every array length comes from
        /// FishGameBaseHandler, so changing one of those constants moves every field after it.
        /// </summary>
        protected override void UnPackBody()
        {
            coinRatio = ReadInt();
            fishCoin_ratio = ReadInt();
            exchange_count = ReadInt();
            minBullet = ReadInt();
            maxBullet = ReadInt();
            bomb_rang_height = ReadInt();//手雷跳频参数
            bomb_rang_width = ReadInt();//手雷跳频参数
            fish_mul = ReadIntAry(FishGameBaseHandler.MAXFISHCOUNT);
            fish18_maxMul = ReadInt();//深海激光
            fish19_maxMul = ReadInt();//波纹海鱼
            fishLK_maxMul = ReadInt();//龙王海鱼
            fish_speed = ReadIntAry(FishGameBaseHandler.MAXFISHCOUNT);
            fish_box_w = ReadIntAry(FishGameBaseHandler.MAXFISHCOUNT);
            fish_box_h = ReadIntAry(FishGameBaseHandler.MAXFISHCOUNT);
            fish_hit_radius = ReadIntAry(FishGameBaseHandler.MAXFISHCOUNT);
            bullet_speed = ReadIntAry(FishGameBaseHandler.BULLETCOUNT);
            net_radius = ReadIntAry(FishGameBaseHandler.BULLETCOUNT);

            // A new status object is created on each unpack. Its four per-player arrays are
            // replaced by PLAYERCOUNT-long ReadInt64Ary results.
            gameStatus = new MSG_GR_R_FishGameStatus();
            gameStatus.version = ReadInt();
            gameStatus.fishScoreAry = ReadInt64Ary(FishGameBaseHandler.PLAYERCOUNT);
            gameStatus.bulletCount = ReadInt64Ary(FishGameBaseHandler.PLAYERCOUNT);
            gameStatus.exchange_fishcore = ReadInt64Ary(FishGameBaseHandler.PLAYERCOUNT);
            gameStatus.bulletScores = ReadInt64Ary(FishGameBaseHandler.PLAYERCOUNT);//最大子弹数量

            // Reads MAXBUYBULLETTYPE pairs, price first and bullet count second, directly into the
            // existing bulletPrice elements without reallocating the array.
            for (int i = 0; i < FishGameBaseHandler.MAXBUYBULLETTYPE; i++)
            {
                gameStatus.bulletPrice[i].price = ReadInt();//将当前玩家兑换子弹的价格换取子弹数
                gameStatus.bulletPrice[i].bullets = ReadInt();//将当前玩家兑换子弹的数量换取子弹数
            }

            // Only a byte of exactly 1 sets isSuper; any other value gives false.
            isSuper = ReadByte() == 1;
        }
        #endregion
        #region Methods
        public MSG_GR_R_FishGameConfig()
        {
            header.bMainID = PMessageID.MDM_GR_GAME_MESSAGE_1;
            header.bAssistantID = PMessageID.MSG_GR_R_CALLBACK_STATION;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        
        public int coinRatio;
        public int fishCoin_ratio;
        public int exchange_count;
        public int minBullet;
        public int maxBullet;
        public int bomb_rang_width;//手雷跳频
        public int bomb_rang_height;//手雷跳频
        public int[] fish_mul = new int[FishGameBaseHandler.MAXFISHCOUNT];//鱼倍数 ,
        public int fish18_maxMul;
        public int fish19_maxMul;
        public int fishLK_maxMul;
        public int[] fish_speed = new int[FishGameBaseHandler.MAXFISHCOUNT];//鱼 
        public int[] fish_box_w = new int[FishGameBaseHandler.MAXFISHCOUNT];//鱼包围盒
        public int[] fish_box_h = new int[FishGameBaseHandler.MAXFISHCOUNT];//鱼包围盒
        public int[] fish_hit_radius = new int[FishGameBaseHandler.MAXFISHCOUNT];//捕获半径
        public int[] bullet_speed = new int[FishGameBaseHandler.BULLETCOUNT];//子弹速度
        public int[] net_radius = new int[FishGameBaseHandler.BULLETCOUNT];//网的半径

        public MSG_GR_R_FishGameStatus gameStatus;
        public bool isSuper;


        #endregion
        #region Statics
        #endregion
    }
    /// <summary>
    /// Has no pack or unpack code of its own. MSG_GR_R_FishGameConfig.UnPackBody assigns its fields
    /// one by one, in the order declared here.
    /// </summary>
    public class MSG_GR_R_FishGameStatus : DataBase
    {
        public int version;
        public Int64[] fishScoreAry = new Int64[FishGameBaseHandler.PLAYERCOUNT];
        public Int64[] bulletCount = new Int64[FishGameBaseHandler.PLAYERCOUNT];//初始的子弹数
        public Int64[] exchange_fishcore = new Int64[FishGameBaseHandler.PLAYERCOUNT];
        public Int64[] bulletScores = new Int64[FishGameBaseHandler.PLAYERCOUNT];//最大子弹分数数;
        /// <summary>
        /// Sized to MAXBUYBULLETTYPE because the config reader indexes it from 0 to
        /// MAXBUYBULLETTYPE - 1 in place.
        /// </summary>
        public BulletPrice[] bulletPrice =new BulletPrice[FishGameBaseHandler.MAXBUYBULLETTYPE];

    }

    public class MSG_GR_R_FishScoreAccount : DataBase
    {
        #region Protected

        protected override void UnPackBody()
        {
            // Reads a 16-bit chair, then the bullet count and the fish score, both 64-bit.
            chairID = ReadInt16();
            bulletCount = ReadInt64();
            fishScore = ReadInt64();

        }
        #endregion


        #region Methods
        public MSG_GR_R_FishScoreAccount()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_ACCOUNT;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        public Int64 bulletCount;
        public Int64 fishScore;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_FishTrace : DataBase
    {
        #region Protected
       
        /// <summary>
        /// The record count is derived from the header: payload length (uMessageSize minus
        /// HEADER_LEN) divided by the 56-byte stride, using integer division. A 170-byte payload
        /// therefore yields 3 traces, and the 2 leftover bytes are ignored. The stride holds
        /// fourteen four-byte values: ten floats and four ints. The list is cleared first, so
        /// unpacking the same object again replaces the old traces instead of appending to them.
        /// </summary>
        protected override void UnPackBody()
        {
            uint traceSize = 56;
            uint traceCount = (header.uMessageSize - NetDefine.HEADER_LEN) / traceSize;
            list.Clear();
            for (var i = 0; i < traceCount; i++)
            {
                var fishTrace = new FishTrace();
                // Each trace gets its own five-point array. The inner loop then writes x and y
                // into each FPoint element in place, x before y.
                fishTrace.points = new FPoint[5];
                for (var j = 0; j < 5; j++)
                {
                    fishTrace.points[j].x = ReadFloat();
                    fishTrace.points[j].y = ReadFloat();
                }
                fishTrace.count = ReadInt();
                // Kind and trace type arrive as ints and are mapped through EnumHandler. Id and
                // the per-trace count are kept as read.
                fishTrace.fishKind = EnumHandler.GetFishEnum(ReadInt());
                fishTrace.fishID = ReadInt();
                fishTrace.traceType = EnumHandler.GetTrace(ReadInt());
         
                list.Add(fishTrace);
            }
        }
        #endregion


        #region Methods
        public MSG_GR_R_FishTrace()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_FISH_TRACE;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public List<FishTrace> list = new List<FishTrace>();
        #endregion
        #region Statics
        #endregion


    }

    public class MSG_GR_R_MaintainReady : DataBase
    {
        #region Protected

        /// <summary>
        /// Reads a 64-bit remaining-time value, then a MAXMESSAGELEN-wide string.
        /// </summary>
        protected override void UnPackBody()
        {
            residueTimes = ReadInt64();
            message = ReadString(FishGameBaseHandler.MAXMESSAGELEN);
        }
        #endregion
        #region Methods
        public MSG_GR_R_MaintainReady()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_MAINTAIN_READY;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int64 residueTimes;
        public string message;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_PowerStateOut : DataBase
    {
        #region Protected
        protected override void UnPackBody()
        {
            chairID = ReadInt16();
        }
        #endregion
        #region Methods
        public MSG_GR_R_PowerStateOut()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_POWER_STATE_OUT;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_RobotExit : DataBase
    {
        #region Protected

        protected override void UnPackBody()
        {
            exitDesk = ReadInt();
        }
        #endregion
        #region Methods
        public MSG_GR_R_RobotExit()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_RET_R_MAINTAIN_ROBOT_EXIT;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public int exitDesk;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_ServerMsg : DataBase
    {
        #region Protected

        /// <summary>
        /// isClose inverts the wire byte: 0 maps to true and any other value to false.
        /// </summary>
        protected override void UnPackBody()
        {
            fontSize = ReadByte();
            isClose = (ReadByte() == 0);
            msgPos = ReadByte();
            // The text is always a 1000-byte block, read one byte at a time.
            byte[] temp = new byte[1000];
            for (int i = 0; i < 1000; i++)
            {
                temp[i] = ReadByte();
            }
            // Decodes all 1000 bytes with Encoding.Default. No terminator is searched for, so any
            // trailing bytes in the block are decoded as well.
            msg = System.Text.Encoding.Default.GetString(temp);
        }
        #endregion
        #region Methods
        public MSG_GR_R_ServerMsg()
        {
            // Uses the same main ID 160 and assistant ID 1 as MSG_GR_S_ServerMsg, although the two
            // bodies have different layouts.
            header.bMainID = 160;
            header.bAssistantID = 1;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public byte fontSize;
        public bool isClose;
        public byte msgPos;
        public string msg;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_SingleTaskPrize : DataBase
    {
        #region Protected

        /// <summary>
        /// Layout: result int, MAXMESSAGELEN raw message bytes, 16-bit chair and 16-bit task id,
        /// then the prize int. MSG_GR_R_TaskFishPrize has the same shape without taskID.
        /// </summary>
        protected override void UnPackBody()
        {
            ret = ReadInt();
            // Bytes are stored undecoded in the preallocated message array. The array must hold at
            // least MAXMESSAGELEN elements, because it is indexed in place.
            for (int i = 0; i < FishGameBaseHandler.MAXMESSAGELEN;i++ )
            {
                message[i] = ReadByte();
            }
            chairID = ReadInt16();
            taskID = ReadInt16();
            taskPrize = ReadInt();
        }
        #endregion
        #region Methods
        public MSG_GR_R_SingleTaskPrize()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_SINGLE_TASK_PRIZE;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public int ret;
        public byte[] message = new byte[FishGameBaseHandler.MAXMESSAGELEN];
        public Int16 chairID;
        public Int16 taskID;
        public int taskPrize;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_SwitchScene : DataBase
    {
        #region Protected
        protected override void UnPackBody()
        {
            // The scene kind arrives as an int and is mapped through EnumHandler.GetSceneEnum.
            sceneKind = EnumHandler.GetSceneEnum(ReadInt());
            fishCount = ReadInt();
            // Always reads 300 kinds followed by 300 ids, regardless of fishCount.
            for (int i = 0; i < 300; i++)
            {
                // Each kind is a single byte here, widened for GetFishEnum, whereas other messages
                // in this file send fish kinds as ints.
                fishKinds[i] = EnumHandler.GetFishEnum(ReadByte());
            }
            for (int j = 0; j < 300; j++)
            {
                fishID[j] = ReadInt();
            }
        }
        #endregion


        #region Methods
        public MSG_GR_R_SwitchScene()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_SWITCH_SCENE;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public SceneKind sceneKind;
        public int fishCount;
        /// <summary>
        /// Both arrays must hold at least 300 elements, because UnPackBody writes indexes 0 to 299
        /// in place.
        /// </summary>
        public FishKind[] fishKinds = new FishKind[300];
        public int[] fishID = new int[300];
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_TaskFishPrize:DataBase
    {
        #region Protected
        
        protected override void UnPackBody()
        {
	        // Same sequence as MSG_GR_R_SingleTaskPrize without the 16-bit task id: result int,
	        // MAXMESSAGELEN raw bytes, chair, prize.
	        ret = ReadInt();
            for (int i = 0; i < FishGameBaseHandler.MAXMESSAGELEN; i++)
            {
                message[i] = ReadByte();
            }
            chairID = ReadInt16();
            taskPrize = ReadInt();
        }
        #endregion
        #region Methods
        public MSG_GR_R_TaskFishPrize()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_TASK_PRIZE;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public int ret;
        public byte[] message = new byte[FishGameBaseHandler.MAXMESSAGELEN];
        public Int16 chairID;
        public int taskPrize;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_R_TaskFishProgress : DataBase
    {
        #region Protected

        protected override void UnPackBody()
        {
            chairID = ReadInt16();
            // The loop count follows list.Length (21 as allocated), so resizing the array changes
            // how many records are read. Each record is four ints and a flag byte.
            for (int i = 0; i < list.Length; i++)
            {
                // Each slot gets a new record, so the previous results are replaced, not updated.
                list[i] = new TaskFishProgress();
                list[i].fishTypeID = ReadInt();
                list[i].taskFishCount = ReadInt();
                list[i].killFishCount = ReadInt();
                list[i].taskPrize = ReadInt();
                // getPrize is true only when the byte is exactly 1.
                list[i].getPrize = ReadByte() == 1;
            }//21
        }
        #endregion
        #region Methods
        public MSG_GR_R_TaskFishProgress()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_TASK_PROGRESS;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        public TaskFishProgress[] list = new TaskFishProgress[21];
        #endregion
        #region Statics
        #endregion
    }
    /// <summary>
    /// A plain record filled by MSG_GR_R_TaskFishProgress. It does not derive from DataBase and has
    /// no wire code of its own.
    /// </summary>
    public class TaskFishProgress
    {
        public int  fishTypeID;
        public int  taskFishCount;
        public int  killFishCount;
        public int  taskPrize;
        public bool getPrize;
    }

    public class MSG_GR_R_UserFire : DataBase
    {
        #region Protected

        /// <summary>
        /// The bullet kind arrives as an int and is mapped through EnumHandler.GetBullet. Compared
        /// with MSG_GR_S_UserFire, which writes only kind, angle, multiple and lock target, this
        /// body also carries bullet id, chair, a second 16-bit id, the 64-bit score and a trailing
        /// int.
        /// </summary>
        protected override void UnPackBody()
        {
            bulletKind = EnumHandler.GetBullet(ReadInt());
            bulletID = ReadInt();
            chairID = ReadInt16();
            android_PlayerID = ReadInt16();
            radian = ReadFloat();
            bullet_mul = ReadInt();
            lockFishID = ReadInt();
            fishScore = ReadInt64();
            iRand = ReadInt();
        }
        #endregion
        #region Methods
        public MSG_GR_R_UserFire()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = PMessageID.MSG_GR_R_USER_FIRE;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public BulletKind bulletKind;
        public int bulletID;
        public Int16 chairID;
        public Int16 android_PlayerID;
        public float radian;
        public int bullet_mul;
        public int lockFishID;
        public Int64 fishScore;
        public int iRand;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_S_CatchFish : DataBase
    {
        #region Protected        
        /// <summary>
        /// The bullet kind enum goes out as its int value, between the fish id and the bullet id.
        /// </summary>
        protected override void PackBody()
        {
            WriteInt16(chairID);
            WriteInt(fishID);
            WriteInt((int)bulletKind);
            WriteInt(bulletID);
            WriteInt(bulletMul);
        }
        #endregion
        #region Methods
        public MSG_GR_S_CatchFish()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = 113;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        public int fishID;
        public BulletKind bulletKind;
        public int bulletID;
        public int bulletMul;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_S_CatchRangeFish : DataBase
    {
        #region Protected
        /// <summary>
        /// The loop writes every element of range_id, so the number of ids on the wire is
        /// range_id.Length (MAXCATCHFISHCOUNT unless the array is replaced), not fish_count.
        /// fish_count is sent separately as an ordinary int before the ids.
        /// </summary>
        protected override void PackBody()
        {
            WriteInt16(chairID);
            WriteInt(bullet_mul);
            WriteInt(fishID);
            WriteInt(fish_count);
            for (var it = 0; it < range_id.Length; it++)
            {
                WriteInt(range_id[it]);
            }
        }

        #endregion
        #region Methods
        public MSG_GR_S_CatchRangeFish()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = 114;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        public int bullet_mul;
        public int fishID;
        public int fish_count;
        public int[] range_id = new int[FishGameBaseHandler.MAXCATCHFISHCOUNT];
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_S_ExchangeFishScore : DataBase
    {
        #region Protected
        protected override void PackBody()
        {
            // buyKind is cast to a single byte, so only enum values from 0 to 255 keep their
            // value. The two longs follow as 64-bit fields.
            WriteByte((byte)buyKind);
            WriteInt64(time);
            WriteInt64(checkTime);
        }
        #endregion
        #region Methods
        public MSG_GR_S_ExchangeFishScore()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = 111;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public BuyBulletKind buyKind;
        public long time;
        public long checkTime;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_S_FishScoreAccount : DataBase
    {
        #region Protected

        protected override void PackBody()
        {
            // The bool is sent as one byte: 1 for true, 0 for false.
            WriteByte(isAccount ? (byte)1 : (byte)0);
        }
        #endregion
        #region Methods
        public MSG_GR_S_FishScoreAccount()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = 122;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public bool isAccount;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_S_HitLK : DataBase
    {
        #region Protected

        /// <summary>
        /// Sends a 16-bit chair followed by the fish id.
        /// </summary>
        protected override void PackBody()
        {
            WriteInt16(chairID);
            WriteInt(fishID);
        }
        #endregion
        #region Methods
        public MSG_GR_S_HitLK()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = 115;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        public int fishID;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_S_ServerMsg : DataBase
    {
        #region Protected

        /// <summary>
        /// msgLen is written exactly as the caller set it; nothing here computes it from msg. The
        /// text is then written into a 501-wide field.
        /// </summary>
        protected override void PackBody()
        {
            WriteUInt(color);
            WriteInt16(msgLen);
            WriteInt64(userID);
            WriteInt64(targetID);
            WriteInt(index);
            WriteString(msg, 501);
        }
        #endregion
        #region Methods
        public MSG_GR_S_ServerMsg()
        {
            header.bMainID = 160;
            header.bAssistantID = 1;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members

        public uint color;
        public Int16 msgLen;
        public Int64 userID;
        public Int64 targetID;
        public int index;
        public string msg;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_S_SingleTaskPrize : DataBase
    {
        #region Protected

        /// <summary>
        /// The body is only the two 16-bit values, chair then task id. Assistant ID 126 identifies
        /// the message.
        /// </summary>
        protected override void PackBody()
        {
            WriteInt16(chairID);
            WriteInt16(taskID);
        }
        #endregion
        #region Methods
        public MSG_GR_S_SingleTaskPrize()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = 126;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        public Int16 taskID;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_S_TaskFishPrize : DataBase
    {
        #region Protected

        protected override void PackBody()
        {
            WriteInt16(chairID);
        }
        #endregion
        #region Methods
        public MSG_GR_S_TaskFishPrize()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = 124;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_S_TaskFishProgress : DataBase
    {
        #region Protected

        protected override void PackBody()
        {
            WriteInt16(chairID);
        }
        #endregion
        #region Methods
        /// <summary>
        /// This body, like MSG_GR_S_TaskFishPrize's, is a single 16-bit chair. Only the assistant
        /// ID (123 here, 124 there) tells the two apart.
        /// </summary>
        public MSG_GR_S_TaskFishProgress()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = 123;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public Int16 chairID;
        #endregion
        #region Statics
        #endregion
    }

    public class MSG_GR_S_UserFire : DataBase
    {
        #region Protected
        protected override void PackBody()
        {
            // The kind is written as an int, then the float angle, the multiple and the lock
            // target.
            WriteInt((int)bulletKind);
            WriteFloat(radian);
            WriteInt(bulletMul);
            WriteInt(lockFishID);
        }
        #endregion
        #region Methods
        public MSG_GR_S_UserFire()
        {
            header.bMainID = PMessageID.C_BEHAVIOR_ID;
            header.bAssistantID = 112;
            header.bHandleCode = 0;
        }
        #endregion
        #region Members
        public BulletKind bulletKind;
        public float radian;
        public int bulletMul;
        public int lockFishID;
        #endregion
        #region Statics
        #endregion


    }
}
