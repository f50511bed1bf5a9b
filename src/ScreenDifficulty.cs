/*
 * Casual-mode menu that re-initialises each CasualGroup with its index and the shared dialog, top
 * bar and manager on every show. Choosing an item passes its index to the Game screen through
 * KEY_CASUALMODE in manager.extras, and back returns to the main menu.
 */
using UnityEngine;
using System.Collections;

public class ScreenDifficulty : BaseScreen 
{
    [SerializeField] CasualGroup[] groups;
    AnimationController ac;

    void Awake()
    {
        // The controller is cached in Awake because BeforeAnimationShow uses it before the screen
        // shows.
        ac = GetComponent<AnimationController>();
    }

    protected override void BeforeAnimationShow()
    {
        // Frees assets left unused by earlier screens before this menu loads.
        Resources.UnloadUnusedAssets();

        GAnalytics.Instance.TrackScreen("Casual Menu");

        topBar.Show(false, 0, true);
        ac.BeforeShow();

        for (int i = 0; i < groups.Length; i++)
        {
            groups[i].Init(dialog, i, topBar, manager);
        }
    }

    protected override IEnumerator AnimationShow()
    {
        // Unlike AnimationHide, this doesn't wait out the returned duration, so the show finishes
        // at once.
        ac.Show();
        yield return null;
    }

    protected override IEnumerator AnimationHide()
    {
        yield return new WaitForSeconds(ac.Hide());
    }

    protected override void AfterAnimationHide()
    {

    }

    public override void OnBackPressed()
    {
        manager.changeScreen(ScreenManager.ScreenType.MainMenu);
    }

    public void OnGroupItemPlayClicked(int index)
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        // Game reads this key to know which casual group was picked.
        manager.extras.AddInt(Keys.KEY_CASUALMODE, index);
        manager.changeScreen(ScreenManager.ScreenType.Game);
    }

    public void OnAchievementsPressed()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        manager.changeScreen(ScreenManager.ScreenType.Achievements);
    }
}
