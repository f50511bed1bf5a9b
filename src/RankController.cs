/*
 * Shows the player's rank icon, localized rank name, XP text and a progress bar, and animates them
 * when XP changes. Rank i means XP is below rankTargets[i], and rank rankTargets.Length means
 * every threshold is reached. Init reads the saved XP and sets currentRank; AddXP then adds to the
 * saved XP and either grows the bar within the rank or runs NewRank, which fills or empties the
 * bar, swaps the icon and regrows the bar. Bar width is 80 plus the fraction of the rank's XP span
 * times maxScrollBarWidth.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class RankController : MonoBehaviour {
    #region MEMBERS
    [SerializeField] private float maxScrollBarWidth = 0f;

    [SerializeField] private Image imgRank = null;
    [SerializeField] private TextMeshProUGUI textRankName = null;
    [SerializeField] private RectTransform rectScrollBar = null;
    [SerializeField] private TextMeshProUGUI textXP = null;

    [SerializeField] private Sprite[] rankIcons = null;

    private int currentRank;
    /// <summary>
    /// Ascending XP thresholds; GetCurrentRank relies on this order.
    /// </summary>
    public static int[] rankTargets = { 200, 600, 1200, 2200, 3500, 5000, 7000, 10000, 13500, 18000, 25000, 32500, 40000, 50000, 65000, 80000, 100000 };

    #endregion


    #region PUBLIC API

    public void Init() {
        currentRank = GetCurrentRank(DataController.PlayerData.Xp);
        imgRank.sprite = rankIcons[currentRank];
        imgRank.transform.localScale = Vector3.one;

        // Text keys are counted from 1 while ranks start at 0.
        int currTxtIdx = currentRank + 1;
        textRankName.text = LanguageManager.Instance.GetTextValue("Rank." + currTxtIdx);

        if (currentRank <= rankTargets.Length - 1) {
            textXP.text = (DataController.PlayerData.Xp).ToString() + "/" + rankTargets[currentRank];
            float newSizeX;

            if (currentRank > 0) {
                // Example: XP 700 is rank 2, so the bar is (700 − 600) / (1200 − 600) = 1/6 of
                // maxScrollBarWidth plus 80, and the text reads 700/1200.
                newSizeX = ((float)DataController.PlayerData.Xp - (float)rankTargets[currentRank - 1]) / ((float)rankTargets[currentRank] - (float)rankTargets[currentRank - 1]) * maxScrollBarWidth + 80;
            } else {
                newSizeX = (float)DataController.PlayerData.Xp / (float)rankTargets[currentRank] * maxScrollBarWidth + 80;
            }

            rectScrollBar.sizeDelta = new Vector2(newSizeX, rectScrollBar.sizeDelta.y);
        } else {
            // Past the last threshold the bar is full and the text shows no target.
            textXP.text = DataController.PlayerData.Xp.ToString();
            rectScrollBar.sizeDelta = new Vector2(maxScrollBarWidth + 80, rectScrollBar.sizeDelta.y);
        }
    }

    public void AddXP(int count, float delay = 0) {
        // The rank is worked out from the projected total before the saved XP changes, so it can
        // be compared with currentRank, which Init sets.
        int newRank = GetCurrentRank(DataController.PlayerData.Xp + count);

        // Nothing happens when XP is taken from a player already at zero.
        if (newRank == 0 && DataController.PlayerData.Xp == 0 && count < 0) {
            return;
        }

        if (currentRank == newRank) {
            DataController.PlayerData.AddXp(count);

            float newSizeX;
            if (currentRank > 0) {
                // At the top rank there is no next threshold, so the bar stays full.
                if (currentRank == rankTargets.Length) {
                    newSizeX = maxScrollBarWidth + 80;
                } else {
                    newSizeX = ((float)DataController.PlayerData.Xp - (float)rankTargets[currentRank - 1]) / ((float)rankTargets[currentRank] - (float)rankTargets[currentRank - 1]) * maxScrollBarWidth + 80;
                }
            } else {
                newSizeX = (float)DataController.PlayerData.Xp / (float)rankTargets[currentRank] * maxScrollBarWidth + 80;
            }

            rectScrollBar.DOSizeDelta(new Vector2(newSizeX, rectScrollBar.sizeDelta.y), 0.4f).SetDelay(delay);

            if (currentRank <= rankTargets.Length - 1) {
                // Counts the text from the previous total up to the new one; the setter reads
                // currentRank on every update.
                DOTween.To(() => DataController.PlayerData.Xp - count, x => textXP.text = x.ToString() + "/" + rankTargets[currentRank], DataController.PlayerData.Xp, 0.4f).SetDelay(delay);
            } else {
                DOTween.To(() => DataController.PlayerData.Xp - count, x => textXP.text = x.ToString(), DataController.PlayerData.Xp, 0.4f).SetDelay(delay);
            }
        } else {
            DataController.PlayerData.AddXp(count);

            // currentRank jumps straight to the new rank even if several thresholds are crossed,
            // and NewRank plays one transition. Example: 550 + 100 = 650 goes from rank 1 to 2 and
            // fills the bar upward.
            if (newRank < currentRank) {
                currentRank = newRank;
                StartCoroutine(NewRank(true, delay, count));
            } else {
                currentRank = newRank;
                StartCoroutine(NewRank(false, delay, count));
            }
        }
    }

    #endregion

    #region ANIMATIONS

    /// <summary>
    /// Fills the bar to full when rising or empties it to 80 when falling and waits for that; then
    /// the icon grows to scale 2 while fading, swaps sprite and pops back in, and the bar regrows
    /// from 80 to the new rank's progress.
    /// </summary>
    IEnumerator NewRank(bool down, float delay, int count) {
        if (down) {
            yield return rectScrollBar.DOSizeDelta(new Vector2(80, rectScrollBar.sizeDelta.y), 0.4f).SetDelay(delay).WaitForCompletion();
        } else {
            yield return rectScrollBar.DOSizeDelta(new Vector2(maxScrollBarWidth + 80, rectScrollBar.sizeDelta.y), 0.4f).SetDelay(delay).WaitForCompletion();
        }

        int currTxtIdx = currentRank + 1;
        textRankName.text = LanguageManager.Instance.GetTextValue("Rank." + currTxtIdx);
        imgRank.DOFade(0, 0.2f);
        imgRank.transform.DOScale(Vector3.one * 2, 0.3f).OnComplete(() => {
            imgRank.sprite = rankIcons[currentRank];
            imgRank.transform.localScale = Vector3.zero;
            imgRank.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
            imgRank.DOFade(1, 0.2f);
        });

        // The reset is instant after the wait, so a rise shows full, then empty, then the new
        // fill.
        rectScrollBar.sizeDelta = new Vector2(80, rectScrollBar.sizeDelta.y);

        float newSizeX;
        if (currentRank > 0) {
            if (currentRank == rankTargets.Length) {
                newSizeX = maxScrollBarWidth + 80;
            } else {
                newSizeX = ((float)DataController.PlayerData.Xp - (float)rankTargets[currentRank - 1]) / ((float)rankTargets[currentRank] - (float)rankTargets[currentRank - 1]) * maxScrollBarWidth + 80;
            }

        } else {
            newSizeX = (float)DataController.PlayerData.Xp / (float)rankTargets[currentRank] * maxScrollBarWidth + 80;
        }

        rectScrollBar.DOSizeDelta(new Vector2(newSizeX, rectScrollBar.sizeDelta.y), 0.4f);

        if (currentRank <= rankTargets.Length - 1) {
            DOTween.To(() => DataController.PlayerData.Xp - count, x => textXP.text = x.ToString() + "/" + rankTargets[currentRank], DataController.PlayerData.Xp, 0.4f);
        } else {
            DOTween.To(() => DataController.PlayerData.Xp - count, x => textXP.text = x.ToString(), DataController.PlayerData.Xp, 0.4f);
        }
    }

    #endregion

    #region PRIVATE METHODS

    /// <summary>
    /// Recomputes from the saved XP instead of returning currentRank.
    /// </summary>
    public int CurrentRank() {
        return GetCurrentRank(DataController.PlayerData.Xp);
    }

    /// <summary>
    /// Returns the index of the first threshold above xpEarned, or rankTargets.Length if none: 0
    /// gives 0, 200 gives 1, 100000 gives 17.
    /// </summary>
    private int GetCurrentRank(int xpEarned) {
        for (int i = 0; i < rankTargets.Length; i++) {
            if (xpEarned < rankTargets[i]) {
                return i;
            }
        }

        return rankTargets.Length;
    }
    #endregion
}
