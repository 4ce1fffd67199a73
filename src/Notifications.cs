/*
 * Defines integer message identifiers shared across the game: payment results, requests to show or
 * close each UI form, scene-loading transitions and the result of fetching a time value. Each is a
 * compile-time constant, so callers copy the value into their own compiled code, and changing a
 * number here means rebuilding them.
 */
using UnityEngine;

public sealed class Notifications 
{
	public const int PAYMENT_SUCCESS = 1;
	public const int PAYMENT_FAIL = 2;
	
	/// <summary>
	/// Listeners can tell messages apart only by number, so a new identifier must not reuse a value
	/// already taken here unless it is meant as an alias.
	/// </summary>
	public const int SHOW_BIGMAP_FORM = 3;
	public const int SHOW_DAILYREWARD_FORM = 4;
	public const int SHOW_GAME_FORM = 5;
	public const int SHOW_LOADING_FORM = 6;
	public const int SHOW_MAIN_FORM = 7;
	public const int SHOW_REVIVE_FORM = 8;
	public const int SHOW_SELECTCAR_FORM = 9;
	public const int SHOW_UPGRADE_CAR_FORM = 12;
	public const int SHOW_UPGRADE_ROLE_FORM = 13;
	public const int SHOW_VICTORY_FORM = 14;
	public const int SHOW_VIP_FORM = 15;
	public const int SHOW_PAUSE_FORM = 16;
	public const int SHOW_SHOP_FORM = 17;
	public const int SHOW_READY_FORM = 18;

	public const int LOADING_TO_GAME = 19 ;
	public const int LOADING_TO_MAIN = 20 ;
	public const int LOADING_TO_SELECTCAR = 21 ;
	public const int LOADING_TO_BIG_MAP = 50 ;
	public const int SHOW_FAILED_FORM = 22;


	public const int GET_HL_TIME_SUCCESS=23;
	public const int GET_HL_TIME_FAILED =24;
	
	public const int SHOW_ENDLESS_READY_FORM=25;
	public const int SHOW_ENDLESS_COMPELTE_FORM=26;
	public const int SHOW_RANK_FORM = 27;
	public const int SHOW_GIFT_FORM = 28;
	public const int SHOW_ROLES_GIFT_FORM = 29;
	public const int SHOW_ASTRONAUT_AND_UFO_FORM = 30;
	public const int SHOW_LOTTERY_FORM = 31;
	public const int SHOW_BUY_COINS_FORM = 32;
	public const int SHOW_BUY_POWER_FORM = 33;
	public const int SHOW_RECOMMEND_FORM = 34;
	public const int SHOW_STAR_REWARD_FORM = 35;
	public const int SHOW_ENDLESS_MATCH_FORM = 36;
	public const int SHOW_TIME_REWARD_FORM = 37;
	public const int SHOW_DAILY_MISSION_FORM = 38;
	public const int SHOW_GIFT_CENTER_FORM = 39;


	/// <summary>
	/// Close requests sit at 100 and above, apart from the show and loading values.
	/// </summary>
	public const int CLOSE_VIP_FORM = 100;
	public const int CLOSE_UPGRADE_CAR_FORM = 101;
	public const int CLOSE_BUY_COINS_FORM = 102;
	public const int CLOSE_BUY_POWER_FORM = 103;

	// Other names the endless forms send: each is the concept it opens.
	public const int UPDATE_RANK = SHOW_RANK_FORM;
	public const int GOTO_MAIN_SHOP = SHOW_VIP_FORM;
	public const int GOTO_GAMEMAIN = LOADING_TO_MAIN;
	public const int GOTO_GAME_SCENE = LOADING_TO_SELECTCAR;

}
