/*
 * Picks a purchase or unlock offer for the player and opens its popup through Facade
 * notifications. Recommend(int) is the entry point: it declines during guiding or while level 4 is
 * locked, otherwise lets Recommend() choose a random eligible offer and roll against
 * RECOMMEND_RATE, and keeps the caller's notification in Noti. The popup later calls
 * SendNotifications, which clears IsRecommend and sends that held notification, so the interrupted
 * flow resumes after the offer closes. TestDrive sets CurrentRecommend directly and opens the car
 * unlock form, and CloseTestDrive runs the callback it stored.
 */
using System;
using System.Collections.Generic;

using NorvaDex.Patterns;

using UnityEngine;

public class RecommendManager {
    /// <summary>
    /// True while a popup opened by Recommend(int) is pending; the forms check it before calling
    /// SendNotifications, which resets it.
    /// </summary>
    public static bool IsRecommend = false;

    public enum RecommendType {
        None,
        UpgradeCar,
        AstronautAndUFO,
        RolesGift,
        Vip,
        Role1,
        Role2,
        Role3,
        Car1,
        Car2,
        Car3,
        Car4,
        Car5,
        Car6,
        Car7,
        NewGuyGift
    }

    /// <summary>
    /// A roll above this returns false, so about a third of calls that have an eligible offer
    /// actually open a form.
    /// </summary>
    public const float RECOMMEND_RATE = .33F;
    public static RecommendType CurrentRecommend;

    public static Action TestDriveCallBack;
    /// <summary>
    /// GetRecommend runs before the roll, so CurrentRecommend is overwritten even when false is
    /// returned. The role and car choices all send the same unlock form notification, so only
    /// CurrentRecommend tells them apart.
    /// </summary>
    public static bool Recommend() {
        CurrentRecommend = GetRecommend();
        if (CurrentRecommend == RecommendType.None || UnityEngine.Random.Range(0F, 1F) > RECOMMEND_RATE) {
            return false;
        }
        switch (CurrentRecommend) {
            case RecommendType.AstronautAndUFO:
                Facade.Instance.SendNotification(NotiType.ShowAstronautAndUFOForm);
                break;
            case RecommendType.RolesGift:
                Facade.Instance.SendNotification(NotiType.ShowRolesGiftForm);
                break;
            case RecommendType.Vip:
                Facade.Instance.SendNotification(NotiType.ShowVipForm);
                break;
            case RecommendType.Role1:
            case RecommendType.Role2:
            case RecommendType.Role3:
            case RecommendType.Car1:
            case RecommendType.Car2:
            case RecommendType.Car3:
            case RecommendType.Car5:
            case RecommendType.Car6:
                Facade.Instance.SendNotification(NotiType.ShowCarUnlockForm);
                break;
            case RecommendType.NewGuyGift:
                Facade.Instance.SendNotification(NotiType.ShowNewGuyGiftForm);
                break;
        }
        return true;
    }

    /// <summary>
    /// Held notification id, with -1 meaning none is pending. It is stored even when Recommend()
    /// returns false.
    /// </summary>
    static int Noti = -1;
    /// <summary>
    /// Returns false without touching Noti or IsRecommend while guiding or while level 4 is locked.
    /// Example: Recommend(5) that shows an offer sets IsRecommend true and Noti to 5; closing the
    /// popup sends 5 and resets Noti to -1.
    /// </summary>
    public static bool Recommend(int noti) {
        if (PlayerData.IsGuiding || PlayerData.IsLevelLocked(4))
            return false;
        IsRecommend = Recommend();
        Noti = noti;
        return IsRecommend;
    }

    /// <summary>
    /// IsRecommend is cleared first, so forms that check it before calling here send the held
    /// notification at most once.
    /// </summary>
    public static void SendNotifications() {
        IsRecommend = false;
        if (Noti > -1) {
            Facade.Instance.SendNotification(Noti);
            Noti = -1;
        }
    }

    /// <summary>
    /// A high-priority offer returns outright when one applies. Only otherwise does it pick
    /// uniformly from RolesGift and the locked roles 1–3 and cars 1, 2, 3, 5 and 6. It never offers
    /// NewGuyGift and makes no rate roll or guiding check.
    /// </summary>
    public static RecommendType GetReviveRecommend() {
        List<RecommendType> list = new List<RecommendType>();
        RecommendType recommendType = CheckHighPriority ();
        
        if (recommendType != RecommendType.None)
        {
            return recommendType;
        }
        if (PlayerData.IsRoleLocked (1) || PlayerData.IsRoleLocked(2) || PlayerData.IsRoleLocked(3)) {
            list.Add(RecommendType.RolesGift);
        }
        if (PlayerData.IsRoleLocked(1)) {
            list.Add(RecommendType.Role1);
        }
        if (PlayerData.IsRoleLocked(2)) {
            list.Add(RecommendType.Role2);
        }
        if (PlayerData.IsRoleLocked(3)) {
            list.Add(RecommendType.Role3);
        }
        if (PlayerData.IsCarLocked(1)) {
            list.Add(RecommendType.Car1);
        }
        if (PlayerData.IsCarLocked(2)) {
            list.Add(RecommendType.Car2);
        }
        if (PlayerData.IsCarLocked(3)) {
            list.Add(RecommendType.Car3);
        }
        if (PlayerData.IsCarLocked(5)) {
            list.Add(RecommendType.Car5);
        }
        if (PlayerData.IsCarLocked(6)) {
            list.Add(RecommendType.Car6);
        }
        if (list.Count > 0) {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        return RecommendType.None;
    }

    /// <summary>
    /// Picks uniformly between AstronautAndUFO, when car 7 or role 4 is locked, and Vip, when the
    /// player is not VIP; if both apply, each has a 50% chance.
    /// </summary>
    private static RecommendType CheckHighPriority()
    {
        List<RecommendType> list = new List<RecommendType>();
        if (PlayerData.IsCarLocked(7) || PlayerData.IsRoleLocked(4)) {
            list.Add(RecommendType.AstronautAndUFO);
        }
        if (!PlayerData.IsVip) {
            list.Add(RecommendType.Vip);
        }
        if (list.Count > 0) {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        return RecommendType.None;
    }

    /// <summary>
    /// Builds one flat list, so each eligible entry has equal weight. If only roles 1 and 2 were
    /// eligible, the list would be RolesGift, Role1, Role2, each with one chance in three. Integer
    /// Random.Range excludes its upper bound, so the index stays inside the list.
    /// </summary>
    private static RecommendType GetRecommend() {
        List<RecommendType> list = new List<RecommendType>();
        if (PlayerData.IsCarLocked(7) || PlayerData.IsRoleLocked(4)) {
            list.Add(RecommendType.AstronautAndUFO);
        }
        if (PlayerData.IsRoleLocked(1) || PlayerData.IsRoleLocked(2) || PlayerData.IsRoleLocked(3)) {
            list.Add(RecommendType.RolesGift);
        }
        if (!PlayerData.IsVip) {
            list.Add(RecommendType.Vip);
        }
        if (!PlayerData.IsBuyNewGuyGift) {
            list.Add(RecommendType.NewGuyGift);
        }
        if (PlayerData.IsRoleLocked(1)) {
            list.Add(RecommendType.Role1);
        }
        if (PlayerData.IsRoleLocked(2)) {
            list.Add(RecommendType.Role2);
        }
        if (PlayerData.IsRoleLocked(3)) {
            list.Add(RecommendType.Role3);
        }
        if (PlayerData.IsCarLocked(1)) {
            list.Add(RecommendType.Car1);
        }
        if (PlayerData.IsCarLocked(2)) {
            list.Add(RecommendType.Car2);
        }
        if (PlayerData.IsCarLocked(3)) {
            list.Add(RecommendType.Car3);
        }
        if (PlayerData.IsCarLocked(5)) {
            list.Add(RecommendType.Car5);
        }
        if (PlayerData.IsCarLocked(6)) {
            list.Add(RecommendType.Car6);
        }
        if (list.Count > 0) {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        return RecommendType.None;
    }

    public static bool IsTestDrive = false;
    /// <summary>
    /// Car ids outside 1–7 leave CurrentRecommend as it was, but the form still opens.
    /// </summary>
    public static void TestDrive(int carid, Action callback) {
        IsTestDrive = true;
        TestDriveCallBack = callback;
        switch (carid) {
            case 1:
                CurrentRecommend = RecommendType.Car1;
                break;
            case 2:
                CurrentRecommend = RecommendType.Car2;
                break;
            case 3:
                CurrentRecommend = RecommendType.Car3;
                break;
            case 4:
                CurrentRecommend = RecommendType.Car4;
                break;
            case 5:
                CurrentRecommend = RecommendType.Car5;
                break;
            case 6:
                CurrentRecommend = RecommendType.Car6;
                break;
            case 7:
                CurrentRecommend = RecommendType.Car7;
                break;
        }
        Facade.Instance.SendNotification(NotiType.ShowCarUnlockForm);
    }
    /// <summary>
    /// Expects TestDrive to have run first so that TestDriveCallBack is set.
    /// </summary>
    public static void CloseTestDrive() {
        IsTestDrive = false;
        TestDriveCallBack();
    }
}
