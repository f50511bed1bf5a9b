using DG.Tweening;
using UnityEngine;
using TMPro;

public class TopBarController : MonoBehaviour {
    [SerializeField] private GameObject footerBg = null;
    [SerializeField] private RectTransform rectFooter = null;
    [SerializeField] private TextMeshProUGUI textMoney = null;

    [SerializeField] private GameObject goButtonShop = null;
    [SerializeField] private GameObject goBackBtn = null;
    
    /// <summary>
    /// The slide-in from y 305 to y 83 plays only when the bar is inactive or sliding out. Later
    /// calls just refresh the buttons, the footer and the money text.
    /// </summary>
    public void Show(bool showFooter, float footerHeight = 0, bool showShopButton = true, bool showbackButton = true) {
        // A slide still running completes first, so a pending slide-out deactivates the bar before
        // the check below and can't hide it after this show.
        GetComponent<RectTransform>().DOKill(true);
        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
            GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 305);
            GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 83), 0.3f).SetEase(Ease.OutBack);
        }

        goBackBtn.SetActive(showbackButton);
        goButtonShop.SetActive(showShopButton);


        footerBg.SetActive(showFooter);

        if (showFooter) {
            rectFooter.sizeDelta = new Vector2(rectFooter.sizeDelta.x, footerHeight);
        }
        // Shows the current money at once. AnimateMoney then counts up from a given old value.
        textMoney.text = DataController.PlayerData.Money.ToString();
    }

    public void Hide(bool showFooter) {
        if (gameObject.activeSelf) {
            // Deactivates only after the slide-out, but the footer is toggled at once.
            GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 305), 0.3f).SetEase(Ease.InBack).OnComplete(() => { gameObject.SetActive(false); });
        }

        footerBg.SetActive(showFooter);
    }

    public void AnimateMoney(int oldVal) {
        if (oldVal != DataController.PlayerData.Money) {
            SoundManager.Instance.PlaySound(SoundManager.Instance.soundCoins);
        }
        // OnComplete writes the final value so the text ends exactly on the current money.
        DOTween.To(() => oldVal, x => textMoney.text = x.ToString(), DataController.PlayerData.Money, 1f).SetEase(Ease.OutQuad).OnComplete(() => {
            textMoney.text = DataController.PlayerData.Money.ToString();
        });
    }
}
