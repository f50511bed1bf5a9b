/*
 * Shows a modal dialog with one or two buttons and reports the chosen answer through the OnClicked
 * event. Show fills the texts, lays out the buttons with InitType and starts ShowAnim, which fades
 * in the background and slides the panel and buttons into place with DOTween. A button press plays
 * a click and runs HideAnim, which slides everything out, waits for the background fade, raises
 * OnClicked with a ResultState mapped from the pressed value, then deactivates the dialog.
 * currentType and bgResult are set by Show and read later by the animations and the hide step.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour {
    #region MEMBERS
    [SerializeField] private TextMeshProUGUI textTitle = null;
    [SerializeField] private TextMeshProUGUI textMessage = null;
    [SerializeField] private TextMeshProUGUI textPosBTN = null;
    [SerializeField] private TextMeshProUGUI textNegBTN = null;

    [SerializeField] private Button btnPositive = null;
    [SerializeField] private Button btnNegative = null;

    [SerializeField] private Image imgBg = null;

    [SerializeField] private RectTransform rectDialog = null;

    public enum Type {
        OneButton,
        TwoButtons
    };

    public enum ResultState {
        positive,
        negative
    };

    private Type currentType;
    /// <summary>
    /// Answer reported when OnButtonPressed gets a value other than 0 or 1; set from Show's
    /// bgResultState.
    /// </summary>
    private ResultState bgResult;

    public delegate void ClickAction (ResultState state);

    /// <summary>
    /// Raised once per hide, after the out animation; with no subscribers the dialog still hides
    /// but nothing is reported.
    /// </summary>
    public event ClickAction OnClicked;
    #endregion

    public void Show(Type t, string title, string message, ResultState bgResultState, string positiveBtn, string negBtn) {
        // The object is activated before anything else because StartCoroutine at the end needs an
        // active GameObject.
        gameObject.SetActive(true);

        bgResult = bgResultState;
        currentType = t;
        textTitle.text = title;
        textMessage.text = message;

        InitType();

        textPosBTN.text = positiveBtn;
        textNegBTN.text = negBtn;

        StartCoroutine(ShowAnim());
    }

    /// <summary>
    /// In OneButton mode only the negative button is shown, centred at x 0; in TwoButtons mode both
    /// show, at x -229 and 229. Each button keeps the y of its current local position.
    /// </summary>
    private void InitType() {
        if (currentType == Type.OneButton) {
            btnPositive.gameObject.SetActive(false);
            btnNegative.gameObject.SetActive(true);
            btnNegative.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, btnNegative.GetComponent<RectTransform>().localPosition.y);

        } else if (currentType == Type.TwoButtons) {
            btnPositive.gameObject.SetActive(true);
            btnNegative.gameObject.SetActive(true);

            btnPositive.GetComponent<RectTransform>().anchoredPosition = new Vector3(-229, btnPositive.GetComponent<RectTransform>().localPosition.y);
            btnNegative.GetComponent<RectTransform>().anchoredPosition = new Vector3(229, btnNegative.GetComponent<RectTransform>().localPosition.y);
        }
    }

    #region BUTTON LISTENERS
    /// <summary>
    /// 0 reports negative, 1 reports positive, and any other value, for example 2, reports the
    /// bgResult given to Show.
    /// </summary>
    public void OnButtonPressed(int resultState) {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        StartCoroutine(HideAnim(resultState));
    }
    #endregion

    #region ANIMATIONS

    /// <summary>
    /// Puts the background at alpha 0, the panel at y 1320 and the buttons at x ±972, then tweens
    /// them in: background to alpha 0.8 over 0.3 s, panel to y 220 after 0.1 s, buttons after 0.25
    /// s. The coroutine does not wait for these tweens.
    /// </summary>
    IEnumerator ShowAnim() {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundSwoosh);
        imgBg.color = imgBg.SetAlphaColor(0);
        rectDialog.anchoredPosition = new Vector2(rectDialog.anchoredPosition.x, 1320);
        btnNegative.GetComponent<RectTransform>().anchoredPosition = new Vector2(972, btnNegative.GetComponent<RectTransform>().anchoredPosition.y);
        btnPositive.GetComponent<RectTransform>().anchoredPosition = new Vector2(-972, btnPositive.GetComponent<RectTransform>().anchoredPosition.y);

        imgBg.DOFade(0.8f, 0.3f);
        rectDialog.DOAnchorPos(new Vector2(rectDialog.anchoredPosition.x, 220), 0.3f).SetDelay(0.1f).SetEase(Ease.OutBack);
        btnPositive.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-229, btnPositive.GetComponent<RectTransform>().anchoredPosition.y), 0.3f).SetEase(Ease.OutBack).SetDelay(0.25f);

        // The negative button's target matches InitType's layout: 229 beside the positive button,
        // or centred at 0 when alone.
        if (currentType == Type.TwoButtons) {
            btnNegative.GetComponent<RectTransform>().DOAnchorPos(new Vector2(229, btnNegative.GetComponent<RectTransform>().anchoredPosition.y), 0.3f).SetEase(Ease.OutBack).SetDelay(0.25f);
        } else {
            btnNegative.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, btnNegative.GetComponent<RectTransform>().anchoredPosition.y), 0.3f).SetEase(Ease.OutBack).SetDelay(0.25f);
        }

        yield return null;
    }

    IEnumerator HideAnim(int resultState) {
        btnPositive.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-972, btnPositive.GetComponent<RectTransform>().anchoredPosition.y), 0.3f).SetEase(Ease.InBack);
        btnNegative.GetComponent<RectTransform>().DOAnchorPos(new Vector2(972, btnNegative.GetComponent<RectTransform>().anchoredPosition.y), 0.3f).SetEase(Ease.InBack);
        rectDialog.DOAnchorPos(new Vector2(rectDialog.anchoredPosition.x, 1320), 0.3f).SetDelay(0.1f).SetEase(Ease.InBack);

        // Waiting on the fade, 0.2 s delay plus 0.3 s, also covers the slides (panel 0.1 s delay
        // plus 0.3 s) before the result is raised.
        yield return imgBg.DOFade(0, 0.3f).SetDelay(0.2f).WaitForCompletion();

        if (resultState == 0) {
            if (OnClicked != null) {
                OnClicked(ResultState.negative);
            }
        } else if (resultState == 1) {
            if (OnClicked != null) {
                OnClicked(ResultState.positive);
            }
        } else {
            if (OnClicked != null) {
                OnClicked(bgResult);
            }
        }

        // Handlers run while the dialog is still active; it is deactivated only after they return.
        gameObject.SetActive(false);

        yield return null;
    }
    #endregion
}
