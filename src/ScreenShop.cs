using UnityEngine;
using System.Collections;
using SmartLocalization;
using TMPro;
using UnityEngine.Advertisements;
using PlayerData = DataController.PlayerData;

public class ScreenShop : BaseScreen 
{
	[SerializeField]
	private AnimationController anim;
	[SerializeField]
	private MyIAPurchaser iapurchaser;
	[SerializeField]
	private TextMeshProUGUI textVideo;
	[SerializeField]
	private TextMeshProUGUI[] textPrices;
	[SerializeField]
	private GameObject btnRestore;
	[SerializeField]
	private ScreenMainMenu mainMenu;

	private bool canViewVideo;
	private long videoSeconds;

	void Awake()
	{
		#if UNITY_IOS
		btnRestore.SetActive(true);
		#else
		btnRestore.SetActive(false);
		#endif
	}

	protected override void BeforeAnimationShow()
	{
		GAnalytics.Instance.TrackScreen ("Shop");
		topBar.Show (false, 0, true, true);
		anim.BeforeShow ();
		CheckVideoTime ();
		SetPrices ();
	}

	private void SetPrices()
	{
		for (int i = 0; i < iapurchaser.prices.Length; i++) {
			textPrices [i].text = iapurchaser.prices [i];
		}
	}

	protected override IEnumerator AnimationShow()
	{
		yield return new WaitForSeconds(anim.Show());
	}
	
	protected override IEnumerator AnimationHide()
	{
		yield return new WaitForSeconds(anim.Hide());
	}
	
	protected override void AfterAnimationHide()
	{
	}

	public override void OnBackPressed()
	{
		manager.changeScreen (manager.prevScreen);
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

	public void OnBuyPressed(int idx)
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		if (idx == 0) {
			iapurchaser.BuyProduct (MyIAPurchaser.productID_0);
		} else if (idx == 1) {
			iapurchaser.BuyProduct (MyIAPurchaser.productID_1);
		} else if (idx == 2) {
			iapurchaser.BuyProduct (MyIAPurchaser.productID_2);
		} else if (idx == 3) {
			iapurchaser.BuyProduct (MyIAPurchaser.productID_3);
		}
	}

	public void OnRestorePressed()
	{
		iapurchaser.RestorePurchases ();
	}

	public void ShowRewardedAd()
	{
		if (AdController.Instance.canShowRewardedMoney ()) {
			AdController.Instance.ShowRewardedAdMoney ();
		} else {
			dialog.Show (Dialog.Type.OneButton, "ERROR", "Video ad is not ready yet. Please try again later!", Dialog.ResultState.negative, string.Empty, "Roger That!");
		}
	}

	public void HandleOnVideoCompleted()
	{
		PlayerData.AddMoney (25);
		topBar.AnimateMoney (PlayerData.Money - 25);
		PlayerData.SetRewardedVideoStamp (System.DateTime.UtcNow.Ticks);
		canViewVideo = false;
		mainMenu.canViewVideo = false;
	}

	void Update()
	{
		if (!canViewVideo) {
			CheckVideoTime ();
		}
	}

	private void CheckVideoTime()
	{
		videoSeconds = System.DateTime.UtcNow.Ticks / System.TimeSpan.TicksPerSecond - PlayerData.RewardedVideoStamp / System.TimeSpan.TicksPerSecond;
		canViewVideo = videoSeconds > 15 * 60;
		if (canViewVideo) {
			textVideo.text = "Watch Video";
		} else {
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
