/*
 * Runs one show-and-hide tween on a UI element, and the serialized Type picks which property it
 * animates: scale, anchored position, size delta, or the alpha of an Image, TextMeshPro text or
 * tk2d sprite. BeforeShow snaps that property to its start value. show tweens it to the end value
 * using the "in" timing and ease, and hide tweens it back using the "out" settings. Both show and
 * hide return delay plus duration, so a caller can wait for the animation to finish. Awake must
 * run first, because the scale, move and size branches use the RectTransform it caches.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class AnimatedItem : MonoBehaviour {

	[SerializeField]
	Type type;

	[SerializeField]
	float durationIn;
	
	[SerializeField]
	float durationOut;
	
	[SerializeField]
	float delayIn;
	
	[SerializeField]
	float delayOut;
	
	/// <summary>
	/// OutBack overshoots the target slightly before settling. The InBack default for hiding pulls
	/// back first and then moves away.
	/// </summary>
	[SerializeField]
	Ease easeIn = Ease.OutBack;
	
	[SerializeField]
	Ease easeOut = Ease.InBack;

	[SerializeField]
	Vector2 startPos;
	
	[SerializeField]
	Vector2 endPos;

	[SerializeField]
	Vector2 startSize;
	
	[SerializeField]
	Vector2 endSize;

	[SerializeField]
	float startAlpha;
	
	[SerializeField]
	float endAlpha;

	/// <summary>
	/// Every method branches on this one value and animates only the matching property. The fields
	/// for the other types are ignored.
	/// </summary>
	public enum Type {

		Scale,
		Move,
		Size, 
		ImageColor,
		TextFade,
		tk2dSpriteFade
	}

	RectTransform rect;

	void Awake() {

		rect = GetComponent<RectTransform>();
	}

	public void BeforeShow() {

		if (type == Type.Scale) {
			
			// Scale starts from zero and grows to one in show, so startSize and endSize play no
			// part in this case.
			rect.localScale = Vector3.zero;	
		} else if (type == Type.Move) {

			rect.anchoredPosition = startPos;
		} else if (type == Type.Size) {
			
			rect.sizeDelta = startSize;
		} else if (type == Type.ImageColor) {

			// Replaces the color with the result of SetAlphaColor for startAlpha, so show can fade
			// it toward endAlpha.
			GetComponent<Image>().color = GetComponent<Image>().SetAlphaColor(startAlpha);
		} else if (type == Type.TextFade) {
			
			GetComponent<TextMeshProUGUI>().color = GetComponent<TextMeshProUGUI>().SetAlphaColor(startAlpha);
		} else if (type == Type.tk2dSpriteFade) {
			
			GetComponent<tk2dBaseSprite>().color = GetComponent<tk2dBaseSprite>().SetAlphaColor(startAlpha);
		}
	}

	public void AfterHide() {

	}

	public float show() {

		if(type == Type.Scale) {
			
			rect.DOScale(Vector3.one, durationIn).SetDelay(delayIn).SetEase(easeIn);
		} else if (type == Type.Move) {
			
			rect.DOAnchorPos(endPos, durationIn).SetDelay(delayIn).SetEase(easeIn);
		} else if (type == Type.Size) {
			
			rect.DOSizeDelta(endSize, durationIn).SetDelay(delayIn).SetEase(easeIn);
		} else if (type == Type.ImageColor) {
			
			GetComponent<Image>().DOFade(endAlpha, durationIn).SetDelay(delayIn).SetEase(easeIn);
		} else if (type == Type.TextFade) {
			
			GetComponent<TextMeshProUGUI>().DOFade(endAlpha, durationIn).SetDelay(delayIn).SetEase(easeIn);
		} else if (type == Type.tk2dSpriteFade) {
			
			GetComponent<tk2dBaseSprite>().DOFade(endAlpha, durationIn).SetDelay(delayIn).SetEase(easeIn);
		}

		// With durationIn 0.3 and delayIn 0.2, this returns 0.5 seconds.
		return durationIn + delayIn;
	}

	public float hide() {
		
		// Reverses show by tweening back to the start values. For Scale it tweens to zero, so a
		// later show can run without calling BeforeShow again.
		if(type == Type.Scale) {

			rect.DOScale(Vector3.zero, durationOut).SetDelay(delayOut).SetEase(easeOut);
		} else if (type == Type.Move) {
			
			rect.DOAnchorPos(startPos, durationOut).SetDelay(delayOut).SetEase(easeOut);
		} else if (type == Type.Size) {
			
			rect.DOSizeDelta(startSize, durationOut).SetDelay(delayOut).SetEase(easeOut);
		} else if (type == Type.ImageColor) {
			
			GetComponent<Image>().DOFade(startAlpha, durationOut).SetDelay(delayOut).SetEase(easeOut);
		} else if (type == Type.TextFade) {
			
			GetComponent<TextMeshProUGUI>().DOFade(startAlpha, durationOut).SetDelay(delayOut).SetEase(easeOut);
		} else if (type == Type.tk2dSpriteFade) {
			
			GetComponent<tk2dBaseSprite>().DOFade(startAlpha, durationOut).SetDelay(delayOut).SetEase(easeOut);
		}

		return durationOut + delayOut;
	}
}
