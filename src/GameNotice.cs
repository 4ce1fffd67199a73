/// <summary>
/// The race HUD's names for the notifications it sends.
/// </summary>
public class GameNotice
{
	public const int SHOW_PAUSE = Notifications.SHOW_PAUSE_FORM;
	public const int SHOW_FAIL = Notifications.SHOW_FAILED_FORM;
	public const int SHOW_ENDLESS_FAIL = Notifications.SHOW_ENDLESS_COMPELTE_FORM;
	public const int SHOW_RIVIVE = Notifications.SHOW_REVIVE_FORM;
	public const int SHOW_VICTORY = Notifications.SHOW_VICTORY_FORM;
	public const int SHOW_ITEM_BOX = Notifications.SHOW_STAR_REWARD_FORM;
	public const int SHOW_GUY_GIFT_FORM1 = Notifications.SHOW_GIFT_FORM;
}
