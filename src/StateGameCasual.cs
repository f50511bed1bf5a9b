/*
 * Animates the casual game panel in and out. Show slides the guess tiles up from 300 units below
 * and fades in the name letters, each child staggered by its index, then waits for the animation
 * controller. Hide waits for the controller's hide, can fade and clear the name letters, and drops
 * the guess tiles before turning hints off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using SmartLocalization;
using System.Collections.Generic;

public class StateGameCasual : MonoBehaviour {

	[SerializeField]
	private GameObject Hints;
	[SerializeField]
	private GameObject lettersGuess;
	[SerializeField]
	private GameObject lettersName;
	[SerializeField]
	private AnimationController anim;

	public IEnumerator Show()
	{
		lettersGuess.SetActive(true);
		for (int i = 0; i < lettersGuess.transform.childCount; i++) 
		{
			RectTransform temp = lettersGuess.transform.GetChild (i).GetComponent<RectTransform> ();
			// The tile is moved down first, then tweened up by 300 from that new position, so it
			// ends where it started. Tile 4 begins moving after 0.12 seconds.
			temp.anchoredPosition = new Vector2 (temp.anchoredPosition.x, temp.anchoredPosition.y - 300);
			temp.DOAnchorPos (new Vector2 (temp.anchoredPosition.x, temp.anchoredPosition.y + 300), 0.3f).SetDelay (i*0.03f).SetEase(Ease.OutBack);
		}
		for (int i = 0; i < lettersName.transform.childCount; i++) 
		{
			Image tempImg = lettersName.transform.GetChild (i).GetComponent<Image> ();
			tempImg.color = Util.SetAlphaColor (tempImg, 0f);
			tempImg.DOFade(1f, 0.25f).SetDelay (i*0.03f);
		}
		Hints.SetActive (true);
		anim.BeforeShow();
		yield return new WaitForSeconds(anim.Show());
	}

	public IEnumerator Hide(bool bLettersName = false)
	{
		// Waits for the animation's duration before tweening tiles, so tiles move after the panel
		// hides.
		yield return new WaitForSeconds(anim.Hide());
		anim.AfterHide();
		if (bLettersName) {
			for (int i = 0; i < lettersName.transform.childCount; i++) {
				lettersName.transform.GetChild (i).GetComponent<Image> ().DOFade (0f, 0.25f).SetDelay (i * 0.03f);
				// Clears the text of each name tile's first child.
				lettersName.transform.GetChild (i).GetChild (0).GetComponent<TextMeshProUGUI> ().text = string.Empty;
			}
		}
		for (int i = 0; i < lettersGuess.transform.childCount; i++) 
		{
			// Only the last tile is awaited, since it has the longest delay and the same duration,
			// so the coroutine resumes once every tile has dropped. With no tiles, nothing is
			// waited on.
			if(i == lettersGuess.transform.childCount - 1)
			{
				RectTransform temp = lettersGuess.transform.GetChild (i).GetComponent<RectTransform> ();
				yield return temp.DOAnchorPos (new Vector2 (temp.anchoredPosition.x, temp.anchoredPosition.y - 300), 0.25f).SetDelay (i*0.01f).SetEase (Ease.InBack).WaitForCompletion();
			}
			else
			{
				RectTransform temp = lettersGuess.transform.GetChild (i).GetComponent<RectTransform> ();
				temp.DOAnchorPos (new Vector2 (temp.anchoredPosition.x, temp.anchoredPosition.y - 300), 0.25f).SetDelay (i*0.01f).SetEase (Ease.InBack);
			}
		}
		// Hints are hidden only after the last tile's tween completes.
		Hints.SetActive (false);
	}
}
