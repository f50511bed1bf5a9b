/*
 * Shows the outcome of a competitive game from the values ScreenCompGame wrote to manager.extras.
 * Reaching the target score wins the full maximum XP and offers a paid XP double; falling short
 * costs XP in proportion to the shortfall. The XP is applied to the rank in AnimationShow only
 * when the previous screen was the game, and reaching a rank achievement opens the unlock dialog.
 * Retry returns to the game unless the selected area now needs a higher rank.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

using TMPro;

public class ScreenCompResult : BaseScreen 
{
    [SerializeField] TextMeshProUGUI textHead;
    [SerializeField] TextMeshProUGUI textCorrect;
    [SerializeField] TextMeshProUGUI textFalse;
    [SerializeField] TextMeshProUGUI textScore;
    [SerializeField] TextMeshProUGUI textXp;
    [SerializeField] RectTransform btnDoubleXp;
    [SerializeField] RankController rank;
    [SerializeField] AchievementUnlockDialog achUnlockDialog;
    [SerializeField] AnimationController anim;

    /// <summary>
    /// Signed XP change: positive on a win and negative on a loss, shared by AnimationShow and the
    /// double button.
    /// </summary>
    int xpGained;

    protected override void BeforeAnimationShow()
    {
        GAnalytics.Instance.TrackScreen("Competitive Result");

        topBar.Show(true, 794, true);

        anim.BeforeShow();

        // The comparison is >=, so hitting the target exactly counts as a win.
        if (manager.extras.GetInt(Keys.KEY_COMP_ACTSCORE) >= manager.extras.GetInt(Keys.KEY_COMP_SCORE))
        {
            textHead.text = "YOU WIN";
            btnDoubleXp.gameObject.SetActive(true);
            xpGained = manager.extras.GetInt(Keys.KEY_COMP_MAXXP);
            textXp.text = "+ " + xpGained.ToString();
        }
        else
        {
            // For example, score 150, target 250 and max XP 100 give res 0.4 and a loss of 40; a
            // score of 0 loses the whole 100.
            float res = 1f - (float)manager.extras.GetInt(Keys.KEY_COMP_ACTSCORE) / (float)manager.extras.GetInt(Keys.KEY_COMP_SCORE);
            xpGained = (int)Mathf.Round((float)manager.extras.GetInt(Keys.KEY_COMP_MAXXP) * res);

            textXp.text = "- " + xpGained.ToString();

            // The text shows the magnitude, while the stored value is negative so AddXP subtracts
            // it.
            xpGained *= -1;

            textHead.text = "YOU LOSE";
            btnDoubleXp.gameObject.SetActive(false);
        }

        textScore.text = manager.extras.GetInt(Keys.KEY_COMP_ACTSCORE).ToString();
        textCorrect.text = manager.extras.GetInt(Keys.KEY_COMP_CORRECT).ToString();
        textFalse.text = manager.extras.GetInt(Keys.KEY_COMP_FALSE).ToString();

        rank.Init();
    }

    public override void OnBackPressed()
    {
        // Back is ignored while the achievement dialog is open.
        if (!achUnlockDialog.gameObject.activeSelf)
        {
            topBar.Hide(false);
            manager.changeScreen(ScreenManager.ScreenType.Lobby);
        }
    }

    protected override void AfterAnimationHide()
    {

    }

    protected override IEnumerator AnimationHide()
    {
        yield return new WaitForSeconds(anim.Hide());
    }

    protected override IEnumerator AnimationShow()
    {
        yield return new WaitForSeconds(anim.Show());

        // Reaching this screen from anywhere other than the game applies no XP.
        if (manager.prevScreen == ScreenManager.ScreenType.CompGame)
        {
            rank.AddXP(xpGained);

            Achievement ach = AchievementController.CheckRank(rank.CurrentRank());

            if (ach != null)
            {
                achUnlockDialog.gameObject.SetActive(true);
                achUnlockDialog.Show(ach);
            }
        }

        AdController.Instance.ShowInterstital();
    }

    public void OnRetryPressed()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        // A loss may drop the rank below what the area requires, and then retry leads to the
        // lobby.
        if (ScreenLobby.selectedArea.rankToUnlock > rank.CurrentRank())
        {
            manager.changeScreen(ScreenManager.ScreenType.Lobby);
        }
        else
        {
            manager.changeScreen(ScreenManager.ScreenType.CompGame);
        }
    }

    public void OnDoubleXpPressed()
    {
        // Costs 10 coins; adding the same xpGained a second time doubles the win. The button only
        // shows on a win, and hiding it allows a single purchase.
        if (DataController.PlayerData.RemoveMoney(10))
        {
            // Money + 10 is the balance before the purchase, so the top bar animates down from it.
            topBar.AnimateMoney(DataController.PlayerData.Money + 10);
            btnDoubleXp.gameObject.SetActive(false);
            rank.AddXP(xpGained);

            Achievement ach = AchievementController.CheckRank(rank.CurrentRank());

            if (ach != null)
            {
                achUnlockDialog.gameObject.SetActive(true);
                achUnlockDialog.Show(ach);
            }
        }
        else
        {
            dialog.Show(Dialog.Type.OneButton, "OOOPS!", "You don't have enough coins to double your XP.", Dialog.ResultState.negative, string.Empty, "Roger That!");
        }
    }
}
