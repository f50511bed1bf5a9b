/*
 * Drives one level-group card on a menu screen. It shows a locked, in-progress or completed panel
 * depending on saved progress, and it lets the player buy the unlock with coins. Init stores the
 * shared dialog, top bar and screen manager and calls SetState, which OnUnlockNowPressed calls
 * again after a purchase. When the player is short of coins, the shared dialog is shown, and
 * OnButtonClicked, subscribed for that one answer, can switch to the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class CasualGroup : MonoBehaviour {

    public enum Type
    {
        reserve,
        active,
        knifeReserve,
        ProKnife,
        arms,
        demolition,
        proGamer
    }

    [SerializeField]
    int UnlockPrice;

    [SerializeField]
    Type type;
    [SerializeField]
    GameObject objUnlocked;
    [SerializeField]
    GameObject objLocked;
    [SerializeField]
    GameObject objCompleted;
    [SerializeField]
    RectTransform progressBar;
    [SerializeField]
    TMPro.TextMeshProUGUI textProgress;
    [SerializeField]
    TMPro.TextMeshProUGUI textCompleted;
    [SerializeField]
    TMPro.TextMeshProUGUI textLocked;

    [SerializeField]
    WeaponList weapons;

    Dialog dialog;

    int index;
    ScreenManager manager;
    TopBarController topBar;

    /// <summary>
    /// Bar widths in the RectTransform's units: 700 is the full bar and 80 is the smallest width it
    /// is ever drawn at.
    /// </summary>
    float minProgressW = 80.0f;
    float maxProgressW = 700.0f;

    public void Init(Dialog dialog, int groupIndex, TopBarController topBar, ScreenManager manager)
    {
        this.dialog = dialog;
        index = groupIndex;
        this.topBar = topBar;
        this.manager = manager;
        SetState();
    }

    void SetState()
    {
        if (!DataController.PlayerData.IsCasualUnlocked(index))
        {
            objUnlocked.SetActive(false);
            objCompleted.SetActive(false);
            objLocked.SetActive(true);

            InitLocked("Group locked! You can unlock it for <b><color=#FD7E2C>" + UnlockPrice + "</color></b> coins");
        }
        else if (DataController.PlayerData.CurrentCasualLevel(index) <= weapons.GetWeaponsCount(index))
        {
            objUnlocked.SetActive(true);
            objCompleted.SetActive(false);
            objLocked.SetActive(false);

            InitUnlocked(DataController.PlayerData.CurrentCasualLevel(index), weapons.GetWeaponsCount(index));
        }
        else
        {
            objUnlocked.SetActive(false);
            objCompleted.SetActive(true);
            objLocked.SetActive(false);

            InitCompleted(weapons.GetWeaponsCount(index));
        }
    }

    void InitUnlocked(int currLevel, int totalLevel)
    {
        // Each level gets an equal share of the full width. With 20 levels each share is 35, so
        // level 1 gives 35, which is raised to 80, while level 10 gives 350.
        float oneLevelW = maxProgressW / totalLevel;
        float barW = currLevel * oneLevelW;

        if (barW < minProgressW)
        {
            barW = minProgressW;
        }
        progressBar.sizeDelta = new Vector2(barW, progressBar.sizeDelta.y);
        textProgress.text = "Level " + currLevel + "/" + totalLevel;       
    }

    void InitCompleted(int totalLevels)
    {
        textCompleted.text = "Completed " + totalLevels + "/" + totalLevels;
    }

    void InitLocked(string text)
    {
        textLocked.text = text;
    }

    public void OnUnlockNowPressed()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        if (DataController.PlayerData.Money >= UnlockPrice)
        {
            // The unlock is saved before SetState runs, so the card redraws as unlocked. The top
            // bar is given the balance from before the purchase.
            DataController.PlayerData.RemoveMoney(UnlockPrice);
            DataController.PlayerData.UnlockCasualGroup(index);
            topBar.AnimateMoney(DataController.PlayerData.Money + UnlockPrice);
            SetState();
        }
        else
        {
            dialog.gameObject.SetActive(true);
            dialog.Show(Dialog.Type.TwoButtons, "NOT ENOUGH COINS", "You don't have enough coins to unlock this group. Visit shop to get some for free", Dialog.ResultState.negative, "Lets Go!", "No thanks");
            // The handler is subscribed on each press and removed in OnButtonClicked, so repeated
            // presses don't pile up handlers as long as each dialog gets an answer.
            dialog.OnClicked += OnButtonClicked;
        }
    }

    void OnButtonClicked(Dialog.ResultState result)
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        // positive is the result of the "Lets Go!" button, which opens the shop.
        if (result == Dialog.ResultState.positive)
        {
            manager.changeScreen(ScreenManager.ScreenType.Shop);
        }
        // Unsubscribing after each answer stops this card from reacting when another caller uses
        // the shared dialog.
        dialog.OnClicked -= OnButtonClicked;
    }

}
