/*
 * Pops up a reward dialog for a newly unlocked achievement and plays its enter and exit animations
 * with DOTween. Show credits the reward to the player at once, fills in the icon and text, and
 * starts AnimShow. Update then waits for a click or Escape to run AnimHide, which updates the top
 * bar's coin count and deactivates the dialog. isAnim keeps input from starting the hide while
 * either animation is still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AchievementUnlockDialog : MonoBehaviour {

    [SerializeField]
    TMPro.TextMeshProUGUI textReward;
    [SerializeField]
    Image imgIcon;
    [SerializeField]
    TMPro.TextMeshProUGUI textDesc;

    [SerializeField]
    Image imgBg;
    [SerializeField]
    RectTransform goCoin;
    [SerializeField]
    RectTransform goAchievement;
    [SerializeField]
    RectTransform goReward;

    /// <summary>
    /// Rank icons, indexed by the AchName value itself.
    /// </summary>
    [SerializeField]
    Sprite[] sprAchievements;
    /// <summary>
    /// Group icons, indexed by the group number worked out in Show.
    /// </summary>
    [SerializeField]
    Sprite[] sprProgressIcons;



    [SerializeField]
    TopBarController topBar;

    bool isAnim;

    /// <summary>
    /// Kept so AnimHide can recover the balance from before the reward was added.
    /// </summary>
    int reward;

    /// <summary>
    /// The caller has to activate the dialog first, since a coroutine cannot start on an inactive
    /// object. The money is added here, before any animation, so the balance already includes the
    /// reward while the dialog is open.
    /// </summary>
    public void Show(Achievement ach)
    {
        isAnim = true;
        reward = ach.reward;
        DataController.PlayerData.AddMoney(ach.reward);
        textReward.text = ach.reward.ToString();
        if (ach.type <= AchievementItem.AchName.RankGlobalElite)
        {
            imgIcon.sprite = sprAchievements[(int)ach.type];
            // Rank icons are drawn at 1.8 times their native size. The group branch resets the
            // scale to one, which matters because the same Image is reused between calls.
            imgIcon.GetComponent<RectTransform>().localScale = Vector3.one * 1.8f;
            imgIcon.SetNativeSize();

            int rank = (int)ach.type + 2;
            string rankKey = "Rank." + rank;
            textDesc.text = "Reach rank " + SmartLocalization.LanguageManager.Instance.GetTextValue(rankKey);
        }
        else
        {
            // Same decoding as AchievementItem: the offset past Reserve25 divided by four gives
            // the group, and the remainder gives the step.
            int group = ((int)ach.type - (int)AchievementItem.AchName.Reserve25) / 4;
            int step = ((int)ach.type - (int)AchievementItem.AchName.Reserve25 - (group * 4)) % 4;
            string levelsAmount = string.Empty;
            switch (step)
            {
                case 0:
                    levelsAmount = "25% of the levels in";
                    break;
                case 1:
                    levelsAmount = "50% of the levels in";
                    break;
                case 2:
                    levelsAmount = "75% of the levels in";
                    break;
                case 3:
                    levelsAmount = "all the levels in";
                    break;
            }


            imgIcon.GetComponent<RectTransform>().localScale = Vector3.one;

            imgIcon.sprite = sprProgressIcons[group];
            imgIcon.SetNativeSize();

            string groupKey = "Group." + group;
            textDesc.text = "Complete " + levelsAmount + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(groupKey);
        }
        StartCoroutine(AnimShow());

    }


    IEnumerator AnimShow()
    {
        // Every element is first put back at its start position, because AnimHide leaves them
        // moved off screen and hidden after the previous showing.
        imgBg.color = Util.SetAlphaColor(imgBg, 0);
        goAchievement.anchoredPosition = new Vector2(0, -300);
        goCoin.localScale = Vector3.zero;
        goReward.anchoredPosition = new Vector2(goReward.anchoredPosition.x, 400);
        // Timeline: the background fades from 0 to 0.3 s, the achievement panel slides from 0.3 to
        // 0.7 s, the reward panel from 0.9 to 1.2 s, and the coin pops from 1.1 to 1.4 s. Only the
        // coin tween is awaited, since it ends last.
        imgBg.DOFade(0.8f, 0.3f);
        goAchievement.DOAnchorPos(new Vector2(0, 400), 0.4f).SetEase(Ease.OutBack).SetDelay(0.3f);
        goReward.DOAnchorPos(new Vector2(goReward.anchoredPosition.x, 85), 0.3f).SetEase(Ease.OutBack).SetDelay(0.9f);

        yield return goCoin.DOScale(1.5f, 0.3f).SetDelay(1.1f).SetEase(Ease.OutBack).WaitForCompletion();

        // Only from this point can a click close the dialog.
        isAnim = false;

    }

    IEnumerator AnimHide()
    {
        goCoin.DOScale(0, 0.3f).SetEase(Ease.InBack);
        goReward.DOAnchorPos(new Vector2(goReward.anchoredPosition.x, 1050), 0.3f).SetEase(Ease.InBack).SetDelay(0.1f);
        goAchievement.DOAnchorPos(new Vector2(0, -300), 0.4f).SetEase(Ease.InBack).SetDelay(0.4f);
        
        // The background fades out last, so this waits about 0.9 s for the other tweens.
        yield return imgBg.DOFade(0f, 0.3f).SetDelay(0.6f).WaitForCompletion();
        // The balance from before the reward is passed, the same way CasualGroup passes the
        // balance from before a purchase.
        topBar.AnimateMoney(DataController.PlayerData.Money - reward);
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isAnim)
            {
                // Set before the coroutine starts so that further clicks during the hide are
                // ignored. It stays set until the next Show's AnimShow clears it.
                isAnim = true;
                StartCoroutine(AnimHide());
            }
        }
    }


    


}
