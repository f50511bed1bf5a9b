/*
 * Runs the casual-mode screen. On show it reads the selected group from the screen manager's
 * extras, loads that group's current weapon as the level, and hands it to the game controller
 * along with this screen. GameOverWin advances the saved level and swaps the game panel for the
 * result panel. It then checks achievements, the competitive unlock, a one-time rating prompt and
 * an interstitial ad. The isGameState flag records which panel is up, so AnimationHide hides the
 * right one.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using PlayerData = DataController.PlayerData;

public class ScreenGame : BaseScreen
{
	[SerializeField]
	private CasualController gameController;
	[SerializeField]
	private StateCasualResult resultState;
	[SerializeField]
	private StateGameCasual gameState;
	[SerializeField]
	private WeaponList weaponData;
	[SerializeField]
	private AchievementUnlockDialog achievementUnlock;
	[SerializeField]
	private AnimationController animationControl;
	
	private bool isGameState;

	private Weapon level;

	private int currentGroup;

	public bool IsGameState {
		get { return isGameState; }
	}

	protected override void BeforeAnimationShow()
	{
		// Analytics
		GAnalytics.Instance.TrackScreen("Casual Gameplay");

		animationControl.BeforeShow();
		
		topBar.Show(true,649,true,true);
		gameState.gameObject.SetActive(true);

		// Must run before LoadLevel below, which picks the weapon by currentGroup.
		currentGroup = manager.extras.GetInt(Keys.KEY_CASUALMODE);

		resultState.gameObject.SetActive(false);
		// Set on every show so that a hide during play takes the game-panel branch of
		// AnimationHide.
		isGameState = true;
		
		level = LoadLevel();

		gameController.Init(this, level, dialog, topBar);
	}

	protected override IEnumerator AnimationShow()
	{
		animationControl.Show();
		yield return StartCoroutine(gameState.Show());
	}

	protected override IEnumerator AnimationHide()
	{
		// During play both hides are awaited, and Hide(true) also fades and clears the name
		// letters. On the result panel its hide runs alongside, and only the animation
		// controller's duration is waited for.
		if (isGameState) 
		{
			animationControl.Hide();
			yield return StartCoroutine(gameState.Hide(true));
		}
		else 
		{
			StartCoroutine(resultState.Hide());
			yield return new WaitForSeconds(animationControl.Hide());
		}
	}

	protected override void AfterAnimationHide()
	{
	}

	public override void OnBackPressed()
	{
		if (!achievementUnlock.gameObject.activeSelf) 
		{
			manager.changeScreen(ScreenManager.ScreenType.Difficulty);
		}
	}

	private Weapon LoadLevel()
	{
		return weaponData.GetWeapon (currentGroup, PlayerData.CurrentCasualLevel(currentGroup));
	}

	public void GameOverWin()
	{
		// Advances only while the level is not above the weapon count. OnNextLevelClicked uses the
		// same comparison to return to difficulty selection instead of replaying.
		if (PlayerData.CurrentCasualLevel (currentGroup) <= weaponData.GetWeaponsCount (currentGroup)) 
		{
			PlayerData.NextCasualLevel (currentGroup);
		}
		StartCoroutine(ChangeStateToResult());
	}

	private IEnumerator ChangeStateToResult()
	{
		// Hide(false) leaves the name letters on screen for the result view.
		yield return gameState.Hide(false);

		// Check achievements
		Achievement ach = AchievementController.CheckGroup (currentGroup, weaponData.GetWeaponsCount (currentGroup));
		if (ach != null) {
			achievementUnlock.gameObject.SetActive (true);
			achievementUnlock.Show (ach);
		}

		// From here on, AnimationHide takes the result-panel branch.
		isGameState = false;
		if (level.Collection != null)
		{
			resultState.SetCollectionImage(level.Collection.spriteName);
			resultState.SetCollectionName(level.Collection.colName);
		}
		else resultState.DisableColl();
		resultState.Show();

		// Unlock competitive if applies
		if (!PlayerData.isCompetitiveUnlocked ()) {
			// Counts levels cleared across groups 0 to 4, where a group at level n adds n - 1.
			// Groups at levels 6 and 7 give 5 + 6 = 11, which reaches the unlock at 10.
			int levelsUnlocked = 0;
			for (int i = 0; i < 5; i++) {
				if (PlayerData.IsCasualUnlocked (i)) {
					levelsUnlocked += PlayerData.CurrentCasualLevel (i) - 1;
				}
			}
			if (levelsUnlocked >= 10) {
				PlayerData.UnlockComp ();
				dialog.Show (Dialog.Type.OneButton, "YEEEA!", "Competitive unlocked!\n\nIf you want to try it now, go back to menu.\nOr you can continue in casual mode.", Dialog.ResultState.positive, string.Empty, "Roger That!");
			}
		}

		// Check rate dialog
		if (PlayerData.CurrentCasualLevel (currentGroup) == 40 && PlayerPrefs.GetInt (Keys.KEY_RATED, 0) == 0) {
			// Fires only at exactly level 40 while the rated flag is still 0. The handler
			// subscribed next removes itself on the first click.
			dialog.Show (Dialog.Type.TwoButtons, "RATE THE GAME", "If you like this game, please give us 5 stars.", Dialog.ResultState.negative, "Roget That!", "No Thanks");
			dialog.OnClicked += OnRateDialogClicked;
		}

		AdController.Instance.ShowInterstital ();
	}
	
	public void OnNextLevelClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		if (PlayerData.CurrentCasualLevel (currentGroup) > weaponData.GetWeaponsCount (currentGroup)) {
			manager.changeScreen (ScreenManager.ScreenType.Difficulty);
		} else {
			manager.changeScreen (ScreenManager.ScreenType.Game);
		}
	}

	private void OnRateDialogClicked(Dialog.ResultState result)
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		if(result == Dialog.ResultState.positive)
		{
			PlayerPrefs.SetInt(Keys.KEY_RATED, 1);
			Application.OpenURL("http://play.google.com/store/apps/details?id=com.nortara.csquiz");
		}
		// Unsubscribes on either answer so later dialogs do not reach this handler; only the
		// positive answer sets the rated flag.
		dialog.OnClicked -= OnRateDialogClicked;
	}

	public void OnCheckMarketClicked()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
		// Opens the link stored on the weapon loaded when the screen was shown.
		Application.OpenURL(level.steamUrl);
	}
}
