/// <summary>
/// The notifications the mediators listen for; each keeps the number Notifications gives its concept,
/// since the forms send those numbers as literals.
/// </summary>
public enum NotificationEnum
{
	UI_PAUSE = Notifications.SHOW_PAUSE_FORM,
	UI_GAMECOMPLETE = Notifications.SHOW_VICTORY_FORM,
	UI_REVIVE = Notifications.SHOW_REVIVE_FORM,
	UI_PLAYAGAIN = Notifications.LOADING_TO_GAME,
	UI_MENU = Notifications.LOADING_TO_MAIN,
	UI_NEXTLEVEL = Notifications.LOADING_TO_SELECTCAR,
	UI_BACKTOLEVEL = Notifications.LOADING_TO_BIG_MAP,
	UI_GAMEOVER = Notifications.SHOW_FAILED_FORM,
	UI_ENDLESSCOMPLETE = Notifications.SHOW_ENDLESS_COMPELTE_FORM,
	UI_UPGRADE_CAR = Notifications.SHOW_UPGRADE_CAR_FORM,
	UI_ROLE_CAR_GIFT = Notifications.SHOW_ROLES_GIFT_FORM,
	UI_ASTRONAUT_UFO = Notifications.SHOW_ASTRONAUT_AND_UFO_FORM,
	UI_BUY_COINS = Notifications.SHOW_BUY_COINS_FORM,
	UI_VIP = Notifications.SHOW_VIP_FORM,
	UI_RECOMMEND = Notifications.SHOW_RECOMMEND_FORM,
	UI_STAR_REWARD = Notifications.SHOW_STAR_REWARD_FORM,
	UI_GIFT = Notifications.SHOW_GIFT_FORM,
	UI_RANK = Notifications.SHOW_RANK_FORM,
	UI_CLOSEVIPFORM = Notifications.CLOSE_VIP_FORM,
	UI_CLOSEUPGRADEFORM = Notifications.CLOSE_UPGRADE_CAR_FORM,
	BILLING_BUY_COINS = Notifications.PAYMENT_SUCCESS,
	BILLING_FAILED = Notifications.PAYMENT_FAIL,
	// A gift billing result has no number in Notifications; 10 is free there.
	BILLING_SEND_GIFT = 10,
	COINS_NOT_ENOUGH = Notifications.SHOW_BUY_COINS_FORM,
	POWER_NOT_ENOUGH = Notifications.SHOW_BUY_POWER_FORM,
	START_ENDLESS = Notifications.LOADING_TO_GAME
}
