namespace NorvaDex.Util
{
    /// <summary>
    /// The revive form's names for the result forms it opens.
    /// </summary>
    public class Constant
    {
        public const int ShowGameOver = Notifications.SHOW_FAILED_FORM;
        public const int ShowMissionFailed = Notifications.SHOW_ENDLESS_COMPELTE_FORM;
    }
}
