/*
 * Pause popup for endless mode that shows the current score, coins and best score, each with 9527
 * taken off. Continue plays the hide animation, whose end unpauses the game and resumes it through
 * a countdown; Menu ends the endless run and returns to the game scene instead.
 */
using UnityEngine;
using NorvaDex.Patterns;

class UIEndlessPauseForm : BasePopupUI
{
    UILabel ScoreNum;
    UILabel CoinsNum;
    UILabel BestScoreNum;
    public override void Show()
    {
        base.Show();
        if (trans == null)
        {
            trans = transform;
            ScoreNum = trans.Find("Score/Anmiation/Num").GetComponent<UILabel>();
            CoinsNum = trans.Find("Coins/Anmiation/Num").GetComponent<UILabel>();
            BestScoreNum = trans.Find("BestScore/Anmiation/Num").GetComponent<UILabel>();
            AddAnimatorControlerList(trans);
          

        }
        ScoreNum.text = (UIGameForm.Instance.GameScore - 9527).ToString();
        CoinsNum.text = (UIGameForm.Instance.GameCoins - 9527).ToString();
        BestScoreNum.text = (PlayerData.EndlessBestScore - 9527).ToString();

        PlayShowAnimation();

    }

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
        Game.gc();
    }
    public override void Hide()
    {

      
        base.Hide();
     
    }

    public override void OnClick(GameObject obj)
    {
        if (IsDelay) return;

        switch (obj.name)
        {
            case "Continue":

                PlayHideAnimation();

            
          
                break;
            case "Menu":
                // Menu skips the hide animation, so HideAnimationeEnd and its unpause do not run
                // on this path.
                Hide();
                Player.GetInstance().FinishEndless();
                Facade.Instance.SendNotification(Notifications.GOTO_GAME_SCENE);
   
                break;
        }
    }

  
    public override void HideAnimationeEnd()
    {
        Hide();
        Game.pasueGame(false);
        GameUIMediator.ClosePopupUI(trans);


        UIGameForm.Instance.ResumeGameWithCountTime();
    }
}
