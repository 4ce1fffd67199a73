// Stand-in for the Ivy SDK's callback listener: the static events its answers arrive through.
// IvyFacade raises them from a later engine frame; an event with no subscribers is skipped.
using System;

public static class FacadeListener
{
    /// <summary>A DoBilling answer: billing id, paid.</summary>
    public static event Action<int, bool> OnIvyBillingEvent;
    public static event Action<bool, string> OnIvyGetLeaderBoardsEvent;
    public static event Action<bool, string> OnIvySubmitScoreEvent;
    public static event Action<bool, string> OnIvySubmitNameEvent;
    public static event Action<bool, string> OnIvyMSecTimeEvent;
    public static event Action<bool, string> OnIvyMailEvent;
    public static event Action<bool, string> OnIvyNoticeEvent;

    internal static void Billing(int id, bool paid) { OnIvyBillingEvent?.Invoke(id, paid); }
    internal static void LeaderBoards(bool ok, string text) { OnIvyGetLeaderBoardsEvent?.Invoke(ok, text); }
    internal static void SubmitScore(bool ok, string text) { OnIvySubmitScoreEvent?.Invoke(ok, text); }
    internal static void SubmitName(bool ok, string text) { OnIvySubmitNameEvent?.Invoke(ok, text); }
    internal static void MSecTime(bool ok, string text) { OnIvyMSecTimeEvent?.Invoke(ok, text); }
    internal static void Mail(bool ok, string text) { OnIvyMailEvent?.Invoke(ok, text); }
    internal static void Notice(bool ok, string text) { OnIvyNoticeEvent?.Invoke(ok, text); }
}
