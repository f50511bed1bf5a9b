/*
 * Shows the settings screen, whose labels mirror the stored sound and music flags. The toggle
 * handlers flip the stored flag, start or stop music to match, and refresh the label. The
 * remaining buttons log an analytics event, play the click and open an external page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using PlayerData = DataController.PlayerData;

public class ScreenSettings : BaseScreen {

	[SerializeField]
	private AnimationController anim;
	[SerializeField]
	private TextMeshProUGUI textSounds;
	[SerializeField]
	private TextMeshProUGUI textMusic;

	protected override void BeforeAnimationShow()
	{
		GAnalytics.Instance.TrackScreen("Settings");
		topBar.Show (false, 0, true, true);
		anim.BeforeShow ();
		// Labels are read from PlayerData on each show rather than kept between visits.
		SetMusicText ();
		SetSoundsText ();
	}

	private void SetMusicText()
	{
		if (PlayerData.IsMusic()) {
			textMusic.text = "Music on";
		} else {
			textMusic.text = "Music off";
		}
	}

	private void SetSoundsText()
	{
		if (PlayerData.IsSounds()) {
			textSounds.text = "Sounds on";
		} else {
			textSounds.text = "Sounds off";
		}
	}

	protected override IEnumerator AnimationShow()
	{
		yield return new WaitForSeconds(anim.Show());
	}
	
	protected override void AfterAnimationHide()
	{
	}
	
	protected override IEnumerator AnimationHide()
	{
		yield return 	new WaitForSeconds(anim.Hide());
	}
	
	public override void OnBackPressed()
	{
		manager.changeScreen (ScreenManager.ScreenType.MainMenu);
	}

	public void OnSoundsPressed()
	{
		// Toggles before playing the click, while OnMusicPressed clicks first. The label is read
		// after the toggle, so it shows the new state.
		PlayerData.ToggleSounds();
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		SetSoundsText ();
	}

	public void OnMusicPressed()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		PlayerData.ToggleMusic ();
		// Music follows the state that the toggle just above stored.
		if (PlayerData.IsMusic ()) {
			SoundManager.Instance.PlayMusic ();
		} else {
			SoundManager.Instance.StopMusic ();
		}
		SetMusicText ();
	}

	public void OnRatePressed()
	{
		GAnalytics.Instance.TrackButtonClick ("Rate Game");
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		Application.OpenURL("http://play.google.com/store/apps/details?id=com.nortara.csquiz");
	}

	public void OnFbPressed()
	{
		GAnalytics.Instance.TrackSocial ("Facebook", "Fanpage click");
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		Application.OpenURL("https://www.facebook.com/nortara/");
	}

	public void OnYtPressed()
	{
		GAnalytics.Instance.TrackSocial ("Youtube", "Fanpage click");
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		Application.OpenURL("https://www.youtube.com/channel/UCexampleChannelId000000");
	}

	public void OnTwitterPressed()
	{
		GAnalytics.Instance.TrackSocial ("Twitter", "Fanpage click");
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		Application.OpenURL("https://twitter.com/nortaRa");
	}
}
