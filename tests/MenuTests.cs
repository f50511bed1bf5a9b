/*
 * Plays the game through its screens, with each test seeding saved values as "key=value" strings
 * via Start. Tap then fires named handlers in order and returns the logged screen text that the
 * assertions search. Find, Child and Text read the live UI objects. Screens stack, so each "back"
 * returns to the screen before. Timed effects only advance when PlayerLoop.Run is called.
 */
using System.Linq;
using TelraNix.LightningDatabase;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuExplainsTheLockPaysTheVideoAndQuitsOnBack()
    {
        // casualLevel0=8 counts as seven completed levels, so the competitive lock asks for 10 - 7
        // = 3 more.
        Assert.Contains("== MainMenu | coins 0", Start("casualLevel0=8"));
        Assert.True(Child(Find<ScreenMainMenu>(), "iconLock").activeSelf);
        Assert.Contains("You need to complete 3 more levels", Tap("ScreenMainMenu.OnCompetitiveButtonClicked"));

        // Button 0 first dismisses the lock dialog, and then the rewarded video adds 25 coins to
        // the starting 0.
        string shown = Tap("Dialog.OnButtonPressed 0", "ScreenMainMenu.OnVideoPressed");
        Assert.Contains("[ad] rewardedVideo shown", shown);
        Assert.Contains("coins 25", shown);
        // After a video the label shows a countdown that the pattern accepts only as 14 or 15
        // minutes.
        Assert.Matches("textVideo: 1[45]:[0-5][0-9]", shown);
        // While that countdown runs, a second press only reports that no video is ready.
        Assert.Contains("Video ad is not ready yet", Tap("ScreenMainMenu.OnVideoPressed"));

        // Back on the main menu, once the dialog is dismissed, quits the game.
        Tap("Dialog.OnButtonPressed 0", "back");
        Assert.True(game.HasQuit);
    }

    [Fact]
    public void CompetitiveOpensAtTenLevelsOverTheFirstFiveGroups()
    {
        // Only groups 0 to 4 count, so group 5 at level 9 adds nothing: group 0 gives 5 completed,
        // leaving 5 to reach ten.
        Start("casualLevel0=6", "casualUnlocked5=1", "casualLevel5=9");
        Assert.Contains("You need to complete 5 more levels", Tap("ScreenMainMenu.OnCompetitiveButtonClicked"));
        // Saving 5 + 5 completed levels in groups 0 and 4 reaches ten; the casual visit and back
        // refresh the menu before the competitive tap.
        Saved("casualLevel0=6", "casualUnlocked4=1", "casualLevel4=6");
        Assert.Contains("== Lobby", Tap("Dialog.OnButtonPressed 0", "ScreenMainMenu.OnCasualButtonClicked", "back", "ScreenMainMenu.OnCompetitiveButtonClicked"));
    }

    [Fact]
    public void TheCasualMenuShowsEachGroupsStateAndUnlocksWithCoins()
    {
        // Group 2 at level 5 has passed all four of its levels, which is why it reads "Completed
        // 4/4".
        Start("money=160", "casualUnlocked2=1", "casualLevel2=5");
        string shown = Tap("ScreenMainMenu.OnCasualButtonClicked");
        Assert.Contains("textProgress: Level 1/40", shown);
        Assert.Contains("textLocked: Group locked! You can unlock it for <b><color=#FD7E2C>100</color></b> coins", shown);
        Assert.Contains("textCompleted: Completed 4/4", shown);

        // Unlocking group 1 costs 100, so the balance goes from 160 to 60 and the group opens on
        // its first level.
        shown = Tap("CasualGroup.OnUnlockNowPressed 1");
        Assert.Contains("coins 60", shown);
        Assert.Contains("title: Arms\ntextProgress: Level 1/4", shown);

        // With 60 coins left, a second unlock is refused, and button 1 of that dialog leads to the
        // shop.
        Assert.Contains("NOT ENOUGH COINS", Tap("CasualGroup.OnUnlockNowPressed 3"));
        Assert.Contains("== Shop", Tap("Dialog.OnButtonPressed 1"));
        Assert.Contains("== Difficulty", Tap("back"));
        Assert.Contains("title: Pro Knife", Tap("ScreenDifficulty.OnGroupItemPlayClicked 0", "back"));
    }

    [Fact]
    public void SettingsToggleSoundsAndMusicKeepThemAndOpenTheLinks()
    {
        Start();
        // A first run shows both sounds and music on.
        Assert.Contains("textSounds: Sounds on\ntextMusic: Music on", Tap("ScreenMainMenu.OnAboutButtonClicked"));
        string shown = Tap("ScreenSettings.OnSoundsPressed");
        Assert.Contains("textSounds: Sounds off", shown);
        // Once sounds are off, the toggle's own press plays no sound.
        Assert.DoesNotContain("[sound]", shown);
        shown = Tap("ScreenSettings.OnMusicPressed");
        Assert.Contains("[music] off", shown);
        Assert.Contains("textMusic: Music off", shown);
        Assert.Contains("[url] https://twitter.com/nortaRa", Tap("ScreenSettings.OnTwitterPressed"));

        // The off state is saved, so after a restart no music starts and both labels still read
        // off.
        Assert.DoesNotContain("[music]", Restart());
        Assert.Contains("textSounds: Sounds off\ntextMusic: Music off", Tap("ScreenMainMenu.OnAboutButtonClicked"));
    }

    [Fact]
    public void AchievementsShowEveryRowsProgressOrCompletionAndBackReturns()
    {
        Start("xp=300", "casualUnlocked1=1", "casualLevel1=3", "achievementRankSilver2=1", "achievementArms25=1");
        Tap("ScreenMainMenu.OnAchievementsButtonClicked");
        AchievementItem[] rows = FindAll<AchievementItem>();
        // One row per achievement, found by the row object's name.
        Assert.Equal(45, rows.Length);
        AchievementItem Row(string name) => rows.Single(r => r.name == name);

        // Completed rows show the completed mark, leave the progress text empty and fill
        // textDescCompleted instead of textDesc.
        Assert.True(Child(Row("RankSilver2"), "textCompleted").activeSelf);
        Assert.Null(Text(Row("RankSilver2"), "textProgress"));
        Assert.Equal("Reach rank Silver II", Text(Row("RankSilver2"), "textDescCompleted"));
        Assert.Equal("Complete 25% of the levels in Arms", Text(Row("Arms25"), "textDescCompleted"));
        Assert.Equal("50%", Text(Row("RankSilver3"), "textProgress"));
        Assert.Equal("Reach rank Silver III", Text(Row("RankSilver3"), "textDesc"));
        Assert.Equal("75%", Text(Row("Arms100"), "textProgress"));
        Assert.Equal("Complete all the levels in Arms", Text(Row("Arms100"), "textDesc"));
        Assert.Equal("100", Text(Row("Arms100"), "textReward"));

        Assert.Contains("== MainMenu", Tap("back"));
        // Each back pops one screen: shop to achievements, then achievements to the casual menu.
        Assert.Contains("== Difficulty", Tap("ScreenMainMenu.OnCasualButtonClicked", "ScreenDifficulty.OnAchievementsPressed", "ScreenManager.OnShopButtonClicked", "back", "back"));
    }

    [Fact]
    public void TheTopBarCountsMoneyUpAndItsButtonsOpenTheShopAndGoBack()
    {
        Start();
        Tap("ScreenMainMenu.OnAboutButtonClicked");
        Assert.Contains("== Shop", Tap("ScreenManager.OnShopButtonClicked"));

        // Completing the shop's video adds 25 coins, and the top bar counts the label up toward it
        // over time.
        Find<ScreenShop>().HandleOnVideoCompleted();
        PlayerLoop.Run(0.3f);
        // At 0.3 seconds the count is partway, above 0 and below 25.
        Assert.InRange(int.Parse(Text(Find<TopBarController>(), "textMoney")), 1, 24);
        Assert.Contains("textMoney: 25", Tap("ScreenManager.OnShopButtonClicked"));
        // Back leaves the shop for the screen that opened it.
        Assert.Contains("== Settings", Tap("ScreenManager.OnBackButtonClicked"));
    }

    [Fact]
    public void TheDialogReportsOneResultPerPress()
    {
        Start();
        Tap("ScreenMainMenu.OnCompetitiveButtonClicked");
        Dialog dialog = Find<Dialog>();
        int reports = 0;
        Dialog.ResultState result = Dialog.ResultState.positive;
        // Only counts and records what is raised during the press below.
        dialog.OnClicked += state => { reports++; result = state; };
        // Button 2 maps to the negative result, raises it exactly once and hides the dialog.
        Tap("Dialog.OnButtonPressed 2");
        Assert.Equal(1, reports);
        Assert.Equal(Dialog.ResultState.negative, result);
        Assert.False(dialog.gameObject.activeSelf);
    }

    [Fact]
    public void LocalizedLabelsShowTheirKeysText()
    {
        Start();
        Assert.Contains("title: Reserve\n", Tap("ScreenMainMenu.OnCasualButtonClicked"));
        // The sixth localized label in scene order is expected to hold the resolved text for its
        // key.
        Assert.Equal("Reserve Knife", FindAll<SmartLocalization.Editor.LocalizedText>()[5].GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void TheCharacterDatabaseKeepsCharactersWithTheirAvatars()
    {
        // Characters keep their order, and each one comes back with its avatar and a non-null ASD.
        var characters = CharacterDatabaseExample.Run();
        Assert.Equal(new[] { "knight", "archer" }, characters.Select(c => c.Avatar.name));
        Assert.All(characters, c => Assert.NotNull(c.ASD));
    }
}
