/// <summary>
/// The lottery's name for its coins shortage notification.
/// </summary>
public enum STR
{
	TipCoinsNoEnough = Notifications.SHOW_BUY_COINS_FORM
}
