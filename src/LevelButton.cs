/*
 * Switches a level button between its locked and unlocked looks using PlayerData. Start caches the
 * child transforms once and then calls Init. Init relies on those cached references, so it must
 * not run before Start.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    private Transform[] StarList = new Transform[3];
    public int LevelId;
    public void Init()
    {
        if (PlayerData.IsLevelLocked(LevelId))
        {
            Lock.gameObject.SetActive(true);
            Star.gameObject.SetActive(false);
            trans.Find("LevelNum").gameObject.SetActive(false);
        }
        else
        {
            Lock.gameObject.SetActive(false);
            Star.gameObject.SetActive(true);
            trans.Find("LevelNum").gameObject.SetActive(true);
            // Shows only the stars below the stored count. For example, with 2 stars, Star1 and
            // Star2 are shown and Star3 is hidden.
            for (int i = 0; i < 3; ++i) StarList[i].gameObject.SetActive(i < PlayerData.GetLevelStars(LevelId));
        }
    }

    private Transform trans;
    private Transform Star;
    private Transform Lock;
    public void Start()
    {
        if (trans == null)
        {
            trans = transform;
            Lock = trans.Find("Lock");
            Star = trans.Find("Star");
            for (int i = 0; i < StarList.Length; i++) { StarList[i] = Star.Find("Star" + (i + 1)); StarList[i].gameObject.SetActive(false); }
        }
        Init();
    }
}
