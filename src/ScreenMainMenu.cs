/*
 * Drives the main menu: it animates the logo in, routes buttons to other screens and gates two
 * features. Competitive mode stays locked until ten casual levels are cleared across groups. The
 * rewarded-video button shows a countdown until fifteen minutes have passed since the stored video
 * timestamp, and Update re-runs that check every frame until the video is available.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;
using PlayerData = DataController.PlayerData;

public class ScreenMainMenu : BaseScreen 
{
	[SerializeField]
	private Image imgLogo;
	[SerializeField]
	private TMPro.TextMeshProUGUI textComp;
	[SerializeField]
	private Image iconComp;
	[SerializeField]
	private RectTransform iconLock;
	[SerializeField]
	private TMPro.TextMeshProUGUI textVideo;
	[SerializeField]
	private Image iconVideo;

	private AnimationController ac;
	/// <summary>
	/// Set by SetCompetitiveBtn on each show and read by OnCompetitiveButtonClicked.
	/// </summary>
	private bool CompUnlocked;
	/// <summary>
	/// Assigned only while competitive is locked, so it is read only when CompUnlocked is false.
	/// </summary>
	private int levelsToUnlock;
	/// <summary>
	/// Public so the shop screen can clear it after a rewarded video, which makes Update resume the
	/// countdown.
	/// </summary>
	public bool canViewVideo;
	private long videoSeconds;

	private void Awake()
	{
		ac = GetComponent<AnimationController>();
	}

	protected override void BeforeAnimationShow()
	{
		// Analytics
		GAnalytics.Instance.TrackScreen("Main Menu");

		topBar.Show(false,0,true,false);
		ac.BeforeShow();
		// The logo starts 1.5 times larger, turned 45 degrees and transparent. AnimationShow
		// tweens all three back over 0.4 seconds.
		imgLogo.rectTransform.localScale = Vector3.one * 1.5f;
		imgLogo.rectTransform.localRotation = Quaternion.Euler(0,0,45);
		imgLogo.color = Util.SetAlphaColor(imgLogo, 0);
		SetCompetitiveBtn ();
		CheckVideoTime ();
	}

	protected override IEnumerator AnimationShow()
	{
		imgLogo.DOFade (1f, 0.4f);
		imgLogo.rectTransform.DOScale (Vector3.one, 0.4f).SetEase (Ease.OutBack);
		imgLogo.rectTransform.DORotate (Vector3.zero, 0.4f).SetEase (Ease.OutBack);
		ac.Show();
		// Only one frame is yielded; the tweens and ac.Show keep running without being awaited.
		yield return null;
	}

	protected override IEnumerator AnimationHide()
	{
		imgLogo.DOFade (0f, 0.2f);
		yield return new WaitForSeconds(ac.Hide());
	}
	
	protected override void AfterAnimationHide()
	{
	}

	public override void OnBackPressed()
	{
		Application.Quit();
	}
	
	public void OnCasualButtonClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		manager.changeScreen(ScreenManager.ScreenType.Difficulty);
	}

	public void OnDeadmatchClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		manager.changeScreen(ScreenManager.ScreenType.DeadGame);

	}

	private void SetCompetitiveBtn()
	{
		// Uses the same sum of CurrentCasualLevel minus one over groups 0 to 4 as the casual win.
		// Reaching 10 here also saves the unlock.
		if (!PlayerData.isCompetitiveUnlocked ()) {
			int levelsUnlocked = 0;
			for (int i = 0; i < 5; i++) {
				if (PlayerData.IsCasualUnlocked (i)) {
					levelsUnlocked += PlayerData.CurrentCasualLevel (i) - 1;
				}
			}
			if (levelsUnlocked < 10) {
				CompUnlocked = false;
				textComp.color = Util.SetAlphaColor (textComp, 0.4f);
				iconComp.color = Util.SetAlphaColor (iconComp, 0.4f);
				iconLock.gameObject.SetActive (true);
				// For example, 3 levels cleared leave 7 to go.
				levelsToUnlock = 10 - levelsUnlocked;
			} else {
				CompUnlocked = true;
				textComp.color = Util.SetAlphaColor (textComp, 1f);
				iconComp.color = Util.SetAlphaColor (iconComp, 1f);
				iconLock.gameObject.SetActive (false);
				PlayerData.UnlockComp ();
			}
		} else {
			CompUnlocked = true;
			textComp.color = Util.SetAlphaColor (textComp, 1f);
			iconComp.color = Util.SetAlphaColor (iconComp, 1f);
			iconLock.gameObject.SetActive (false);
		}
	}

	public void OnCompetitiveButtonClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		if (CompUnlocked) {
			manager.changeScreen (ScreenManager.ScreenType.Lobby);
		} else if (levelsToUnlock == 10) {
			dialog.Show (Dialog.Type.OneButton, "COMPETITIVE LOCKED", "You need to complete 10 levels in casual mode to unlock competitive.", Dialog.ResultState.negative, string.Empty, "Roger That!");
		} else {
			dialog.Show (Dialog.Type.OneButton, "COMPETITIVE LOCKED", "You need to complete " + levelsToUnlock + " more levels in casual mode to unlock competitive.", Dialog.ResultState.negative, string.Empty, "Roger That!");
		}
	}

	public void OnShopButtonClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		manager.changeScreen(ScreenManager.ScreenType.Shop);
	}

	public void OnAboutButtonClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		manager.changeScreen (ScreenManager.ScreenType.Settings);
	}

	public void OnAchievementsButtonClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		manager.changeScreen (ScreenManager.ScreenType.Achievements);
	}

	public void OnVideoPressed()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		if (canViewVideo) {
			ShowRewardedAd ();
		} else {
			dialog.Show (Dialog.Type.OneButton, "ERROR", "Video ad is not ready yet. Please try again later!", Dialog.ResultState.negative, string.Empty, "Roger That!");
		}
	}

	public void ShowRewardedAd()
	{
		if (AdController.Instance.canShowRewardedMoney ()) {
			AdController.Instance.ShowRewardedAdMoney ();
		} else {
			dialog.Show (Dialog.Type.OneButton, "ERROR", "Video ad is not ready yet. Please try again later!", Dialog.ResultState.negative, string.Empty, "Roger That!");
		}
	}

	private void Update()
	{
		// Polling stops once the video is available and resumes when canViewVideo is cleared.
		if (!canViewVideo) {
			CheckVideoTime ();
		}
	}

	private void CheckVideoTime()
	{
		// Both tick counts are converted to whole seconds before subtracting, giving the seconds
		// elapsed since the stored rewarded-video stamp.
		videoSeconds = System.DateTime.UtcNow.Ticks / System.TimeSpan.TicksPerSecond - PlayerData.RewardedVideoStamp / System.TimeSpan.TicksPerSecond;
		// Available only after more than 900 seconds; at exactly 900 the countdown shows 00:00 for
		// that second.
		canViewVideo = videoSeconds > 15 * 60;
		if (canViewVideo) {
			iconVideo.gameObject.SetActive (true);
			textVideo.gameObject.SetActive (false);
		} else {
			iconVideo.gameObject.SetActive (false);
			textVideo.gameObject.SetActive (true);
			// For example, 125 seconds elapsed leave 775, shown as 12:55; each part is zero-padded
			// to two digits.
			int secsLeft = 15*60-(int)videoSeconds;
			int mins = secsLeft / 60;
			int secs = secsLeft % 60;
			string countdown = string.Empty;
			if (mins < 10) {
				countdown += "0" + mins + ":";
			} else {
				countdown += mins + ":";
			}
			if (secs < 10) {
				countdown += "0" + secs;
			} else {
				countdown += secs;
			}
			textVideo.text = countdown;
		}
	}
}
