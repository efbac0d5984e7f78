/*
 * Integer codes for a user's table state, kept in UserInfo.userState and
 * UserInfoStruct.bUserState. Values 6 to 19 have no constant here.
 */
using UnityEngine;

public class UserState
{
	public const int USER_NO_STATE      = 0;    // 没有任何状态
	public const int USER_LOOK_STATE     = 1;    // 游戏中旁观状态
	public const int USER_SITTING  =  2;   // 坐下
	public const int USER_ARGEE    =  3;    // 玩家已经同意
					 
	public const int USER_WATCH_GAME	= 4;	// 游戏中维持的某种状态
	public const int USER_DESK_AGREE	= 5;	// 玩家在已经开始的游戏中接受玩家的准备
	
	public const int USER_CUT_GAME       = 20;    // 逃跑状态
	public const int USER_PLAY_GAME      = 21;    //游戏中维持的某种状态

}
