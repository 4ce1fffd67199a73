// Stand-in for the Ivy mobile SDK (billing, leaderboard, mail, notice, server time): it answers
// from this machine, through FacadeListener events on a later engine frame, as the SDK's
// callbacks would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

public enum LANG_CODE { LANG_CHINESE_SIMPLE, ZH_CN }

public class IvyFacade
{
    /// <summary>GameConfig.BILLING_ASTRONAUT_AND_UFO.</summary>
    public const int PalPalPalBilling = 3;
    /// <summary>GameConfig.BILLING_ROLESS_GIFT.</summary>
    public const int RolesGiftBilling = 2;

    /// <summary>The PlayerPrefs key of the kept leaderboard: a JSON array of {"id","n","s"}.</summary>
    private const string BoardKey = "IvyStandIn.LeaderBoard";
    private const string Uid = "local-player";

    private static IvyFacade instance;
    private static bool payNext;

    public static IvyFacade Instance { get { return instance ?? (instance = new IvyFacade()); } }

    /// <summary>For tests only: the next DoBilling answers paid, once.</summary>
    public static void PayNextBilling() { payNext = true; }

    private class Row
    {
        public string id;
        public string n;
        public int s;
    }

    public bool IsBillingSupported() { return true; }

    /// <summary>Answers unpaid through OnIvyBillingEvent (paid only after PayNextBilling).</summary>
    public void DoBilling(int id)
    {
        bool paid = payNext;
        payNext = false;
        IvyAnswers.Later(() => FacadeListener.Billing(id, paid));
    }

    public void SubmitIvyScore(string board, int score, string extra)
    {
        List<Row> rows = LoadBoard();
        OwnRow(rows).s = score;
        SaveBoard(rows);
        IvyAnswers.Later(() => FacadeListener.SubmitScore(true, ""));
    }

    public void SubmitIvyName(string name)
    {
        List<Row> rows = LoadBoard();
        OwnRow(rows).n = name;
        SaveBoard(rows);
        IvyAnswers.Later(() => FacadeListener.SubmitName(true, ""));
    }

    /// <summary>
    /// Answers the player's own row first, then the kept rows ranked by score (rank 1 = best),
    /// positions from..to, as [{"r","n","s"}]. A player not yet on the board stands on it with 0.
    /// </summary>
    public void RequestIvyLeaderBoardsData(string board, int from, int to)
    {
        List<Row> rows = LoadBoard();
        Row own = OwnRow(rows);
        List<Row> ranked = rows.OrderByDescending(r => r.s).ToList();
        JsonData list = new JsonData();
        list.SetJsonType(JsonType.Array);
        list.Add(Answer(ranked.IndexOf(own), own));
        for (int i = Math.Max(from, 0); i <= to && i < ranked.Count; i++)
        {
            list.Add(Answer(i, ranked[i]));
        }
        string json = list.ToJson();
        IvyAnswers.Later(() => FacadeListener.LeaderBoards(true, json));
    }

    private static JsonData Answer(int place, Row row)
    {
        JsonData answer = new JsonData();
        answer["r"] = place + 1;
        answer["n"] = row.n;
        answer["s"] = row.s;
        return answer;
    }

    /// <summary>Answers this machine's clock in epoch milliseconds.</summary>
    public void RequestIvyMSecTime()
    {
        string ms = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture);
        IvyAnswers.Later(() => FacadeListener.MSecTime(true, ms));
    }

    /// <summary>Answers the text of the file IVY_MAIL_FILE names, or (false, "").</summary>
    public void RequestIvyMail(int from, int count)
    {
        string text = ReadFile("IVY_MAIL_FILE");
        IvyAnswers.Later(() => FacadeListener.Mail(text != null, text ?? ""));
    }

    /// <summary>Answers the text of the file IVY_NOTICE_FILE names, or (false, "").</summary>
    public void RequestIvyNotice()
    {
        string text = ReadFile("IVY_NOTICE_FILE");
        IvyAnswers.Later(() => FacadeListener.Notice(text != null, text ?? ""));
    }

    public bool IsMusicOn() { return true; }
    public string GetAppId() { return "local-app"; }
    public string GetIvyUID() { return Uid; }
    public string GetUniqueIdentifier() { return "local-device"; }

    public void SignInIvyCloud(string id) { Debug.Log("IvyFacade.SignInIvyCloud(" + id + ")"); }
    public void ShowMoreGame(bool show) { Debug.Log("IvyFacade.ShowMoreGame(" + show + ")"); }
    public void ShowInWebView(string url) { Debug.Log("IvyFacade.ShowInWebView(" + url + ")"); }
    public void OnQuit() { Debug.Log("IvyFacade.OnQuit()"); }
    public void RequestIvySales(int id, LANG_CODE lang, bool show)
    {
        Debug.Log("IvyFacade.RequestIvySales(" + id + ", " + lang + ", " + show + ")");
    }

    private static string ReadFile(string variable)
    {
        string path = Environment.GetEnvironmentVariable(variable);
        return !string.IsNullOrEmpty(path) && File.Exists(path) ? File.ReadAllText(path) : null;
    }

    private static List<Row> LoadBoard()
    {
        return JsonMapper.ToObject<List<Row>>(PlayerPrefs.GetString(BoardKey, "[]"));
    }

    private static void SaveBoard(List<Row> rows)
    {
        PlayerPrefs.SetString(BoardKey, JsonMapper.ToJson(rows));
        PlayerPrefs.Save();
    }

    private static Row OwnRow(List<Row> rows)
    {
        Row own = rows.Find(r => r.id == Uid);
        if (own == null)
        {
            own = new Row { id = Uid, n = "", s = 0 };
            rows.Add(own);
        }
        return own;
    }
}

/// <summary>The hidden object that raises the SDK's queued answers on a later frame than the call.</summary>
internal class IvyAnswers : MonoBehaviour
{
    private static IvyAnswers runner;
    private static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

    internal static void Later(Action answer)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("IvyFacade");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<IvyAnswers>();
        }
        queue.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
    }

    void Update()
    {
        while (queue.Count > 0 && queue[0].Key < Time.frameCount)
        {
            Action answer = queue[0].Value;
            queue.RemoveAt(0);
            answer();
        }
    }
}
