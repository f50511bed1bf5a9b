/*
 * Holds one competitive mode tile and its tuning values, such as target score, rounds, XP, time
 * per question and difficulty range, which are set in the inspector. Init compares the player's
 * rank with rankToUnlock and shows either the stats text or a locked look with a dimmed logo and
 * an unlock hint. ShakeLock relies on the rect that Awake caches.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using SmartLocalization;

public class CompetitiveArea : MonoBehaviour {

	[SerializeField]
	TextMeshProUGUI textDesc;

	public int targetScore;
	public int rounds;
	public int maxXP;
	public int timePerQuestion;
	
	public int minDifficulty;
	public int maxDifficulty;

	public int rankToUnlock; 

	[SerializeField]
	Image imgLock;

	bool isUnlocked;
	[SerializeField]
	tk2dBaseSprite imgLogo;
	[SerializeField]
	Image imgLocked;
	public bool IsUnlocked {

		get {

			return isUnlocked;
		}
	}

	[HideInInspector]
	public RectTransform rect;

	void Awake() {

		rect = GetComponent<RectTransform>();
	}

	public void Init(int currRank) {

		// A rank equal to rankToUnlock counts as unlocked. For example, rank 3 unlocks a tile
		// whose rankToUnlock is 3.
		if (currRank >= rankToUnlock) {

			isUnlocked = true;

		} else {

			isUnlocked = false;
		}

		if (isUnlocked) {

			imgLocked.gameObject.SetActive(false);
			imgLock.gameObject.SetActive(false);
			imgLogo.color = imgLogo.SetAlphaColor(1f);
			textDesc.gameObject.SetActive(true);
			SetDescText();

		} else {

			imgLogo.color = imgLogo.SetAlphaColor(0.4f);
			imgLocked.gameObject.SetActive(true);
			imgLock.gameObject.SetActive(true);
			textDesc.gameObject.SetActive(true);
			SetDescTextLocked();
		}
	}

	void SetDescTextLocked() {

		// The localization key is offset by one. A rankToUnlock of 2 looks up "Rank.3".
		textDesc.text = "Reach " + LanguageManager.Instance.GetTextValue("Rank." + (rankToUnlock+1).ToString()) + " to unlock";
	}

	void SetDescText() {

		// The time shown is the whole match, not the time per question. For example, 10 seconds
		// per question over 5 rounds shows "Time: 50s.".
		textDesc.text = "Target Score: " + targetScore +
			"\n" + "XP per win: " + maxXP +
			"\n" + "Rounds: " + rounds +
			"\n" + "Time: " + timePerQuestion*rounds + "s."; 
	}

	public void ShakeLock() {

		// Shakes the tile for 0.2 s with strength 20 and vibrato 30. Repeated taps start tweens
		// that overlap.
		rect.DOShakeAnchorPos(
			.2f, 20, 30
		);
	}
}
