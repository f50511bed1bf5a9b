/*
 * Shows a hint's price either as a number with a money icon or as a free label. It also pops up a
 * tutorial bubble that hides itself after a few seconds.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Hint : MonoBehaviour {
    [SerializeField] private TextMeshProUGUI textPrice = null;
    [SerializeField] private Image imgMoneyIcon = null;
    [SerializeField] private int price = 0;

    [SerializeField] private RectTransform rectTutorial = null;

    /// <summary>
    /// Free hints cost 0 whatever the serialized price is.
    /// </summary>
    public int Price {
        get {
            if (isFree) {
                return 0;
            } else {
                return price;
            }
        }
    }
    public bool isFree = false;
    public bool tutorialSeen = false;

    /// <summary>
    /// Resets tutorialSeen on every call and switches between the numeric price at font size 44 and
    /// the free label at 36 with the icon hidden.
    /// </summary>
    public void Init(bool isFree) {
        this.isFree = isFree;
        tutorialSeen = false;

        if (!isFree) {
            imgMoneyIcon.gameObject.SetActive(true);
            textPrice.text = price.ToString();
            textPrice.fontSize = 44;
        } else {
            imgMoneyIcon.gameObject.SetActive(false);
            textPrice.text = "FREE!";
            textPrice.fontSize = 36;
        }
    }


    public void TutorialShow(float xScale) {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundPopup);
        tutorialSeen = true;

        rectTutorial.gameObject.SetActive(true);
        rectTutorial.transform.localScale = Vector3.zero;

        // Both phases share tween id 99 so HideTutorial can stop either one; the bubble grows over
        // 0.2 s, stays 3.5 s, then shrinks and deactivates.
        rectTutorial.DOScale(new Vector3(xScale, 1, 1), 0.2f).SetEase(Ease.OutBack).SetId(99).OnComplete(() => {
            rectTutorial.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).SetDelay(3.5f).SetId(99).OnComplete(() => {
                rectTutorial.gameObject.SetActive(false);
            });
        });
    }


    public void HideTutorial() {
        // Kills every DOTween tween with id 99, not only this instance's.
        DOTween.Kill(99);
        rectTutorial.gameObject.SetActive(false);
    }
}
