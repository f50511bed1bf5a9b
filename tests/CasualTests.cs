/*
 * Plays casual mode through the tap script. Each test seeds saved data, opens a group and reads
 * the shown screen text. It works out the answer from the weapon sprite named on screen, using the
 * live weapon data, then spells it by tapping letter tiles found by their shown index and letter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using PlayerData = DataController.PlayerData;

public class CasualTests : GameTest
{
    private string Play(int group)
    {
        return Tap("ScreenMainMenu.OnCasualButtonClicked", "ScreenDifficulty.OnGroupItemPlayClicked " + group);
    }

    private static string Answer(string shown)
    {
        // Takes the sprite name after the slash in the weapon image line; Single then throws
        // unless exactly one weapon in all groups uses it.
        string sprite = Regex.Match(shown, @"imgWeapon: \[\w+/(\w+)\]").Groups[1].Value;
        string name = Weapons.groups.SelectMany(g => g.weapons).Single(w => w.spriteName == sprite).nameSkin;
        // Keeps only letters, upper-cased, so a skin named "Sea Fox-2" is spelled SEAFOX.
        return new string(name.ToUpper().Where(char.IsLetter).ToArray());
    }

    private static Dictionary<int, char> Tiles(string shown)
    {
        // Maps each shown tile index to its letter; a repeated index would make ToDictionary
        // throw.
        return Regex.Matches(shown, @"Tile(\d+): (\w)").ToDictionary(m => int.Parse(m.Groups[1].Value), m => m.Groups[2].Value[0]);
    }

    /// <summary>Taps the tiles that spell the letters, in order.</summary>
    private string Spell(string shown, string letters)
    {
        Dictionary<int, char> tiles = Tiles(shown);
        foreach (char letter in letters)
        {
            // Uses the first unused tile with the letter and removes it, so a doubled letter taps
            // two different tiles; First throws once no tile is left for a letter.
            int tile = tiles.First(t => t.Value == letter).Key;
            tiles.Remove(tile);
            shown = Tap("CasualController.OnLetterClicked " + tile);
        }
        return shown;
    }

    [Fact]
    public void AWinAdvancesTheGroupShowsTheCollectionAndPaysTheGroupAchievement()
    {
        Start("casualUnlocked1=1");
        string shown = Play(1);
        shown = Spell(shown, Answer(shown));
        Assert.Equal(2, PlayerData.CurrentCasualLevel(1));
        Assert.Contains("textCollection: The Harbor Collection", shown);
        Assert.Contains("textDesc: Complete 25% of the levels in Arms", shown);
        // After half a second and a click, no AchievementUnlock heading shows.
        Assert.DoesNotContain("-- AchievementUnlock", Tap("wait 0.5", "click"));
        Assert.Contains("[url] https://example.com/market/skin41", Tap("ScreenGame.OnCheckMarketClicked"));

        shown = Tap("ScreenGame.OnNextLevelClicked");
        shown = Spell(shown, Answer(shown));
        Assert.Contains("textCollection: Not part of any collection", shown);
        Assert.Contains("coins 75", shown);
    }

    [Fact]
    public void LeavingALevelMovesTheTilesOnlyOnceThePanelHasHidden()
    {
        Start();
        Play(0);
        RectTransform tile = (RectTransform)Child(Find<StateGameCasual>(), "lettersGuess").transform.GetChild(0);
        float y = tile.anchoredPosition.y;
        Input.PressForOneFrame(KeyCode.Escape);
        // Escape held for one frame starts leaving; during the next quarter second of frames the
        // tile has not moved, and only a further frame reaches the Difficulty screen.
        PlayerLoop.Run(0.25f);
        Assert.Equal(y, tile.anchoredPosition.y);
        Assert.Contains("== Difficulty", Tap("wait 0"));
    }

    [Fact]
    public void TenLevelsDoneUnlockCompetitive()
    {
        Start("casualLevel0=10");
        string shown = Play(0);
        Assert.Contains("Competitive unlocked!", Spell(shown, Answer(shown)));
        Assert.True(PlayerData.isCompetitiveUnlocked());
    }

    [Fact]
    public void ReachingLevelFortyAsksForARating()
    {
        Start("casualLevel0=39", "compUnlocked=1");
        string shown = Play(0);
        Assert.Contains("RATE THE GAME", Spell(shown, Answer(shown)));
        Assert.Contains("[url] http://play.google.com/store/apps/details?id=com.nortara.csquiz", Tap("Dialog.OnButtonPressed 1"));
    }

    [Fact]
    public void AfterTheLastLevelNextLeadsBackToTheGroups()
    {
        Start("casualUnlocked1=1", "casualLevel1=4");
        string shown = Play(1);
        Spell(shown, Answer(shown));
        // A click, then Next, which with no level left returns to the group list.
        shown = Tap("click", "ScreenGame.OnNextLevelClicked");
        Assert.Contains("== Difficulty", shown);
        Assert.Contains("textCompleted: Completed 4/4", shown);
    }

    [Fact]
    public void AWrongNameIsMarkedUntilALetterGoesBack()
    {
        Start("hintUsed0=1", "hintUsed1=1");
        string shown = Play(0);
        string answer = Answer(shown);
        // Spelling the answer reversed fills every slot, so slot 0 holds the answer's last letter,
        // marked red, and the level stays 1.
        shown = Spell(shown, new string(answer.Reverse().ToArray()));
        Assert.Contains("Slot0: " + answer.Last() + " (red)", shown);
        Assert.Equal(1, PlayerData.CurrentCasualLevel(0));

        shown = Tap("CasualController.OnSlotClicked 0");
        Assert.DoesNotContain("(red)", shown);
        Assert.Contains("Slot0: \n", shown);
        // Sixteen tiles, less the letters placed, plus the one sent back: a 6-letter answer leaves
        // 11 tiles.
        Assert.Equal(16 - answer.Length + 1, Tiles(shown).Count);
    }

    [Fact]
    public void TheLetterHintIsFreeAtFirstAndFixesARightLetter()
    {
        Start();
        string shown = Play(0);
        Assert.Equal(2, Regex.Matches(shown, "textPrice: FREE!").Count);
        // Hint 0 puts the answer's first letter in slot 0, costs nothing and sets its price to 30;
        // tapping that slot afterwards leaves the letter in place.
        shown = Tap("CasualController.OnHintClicked 0");
        Assert.Contains("Slot0: " + Answer(shown)[0] + "\n", shown);
        Assert.Contains("textPrice: 30", shown);
        Assert.Contains("coins 0", shown);
        Assert.Contains("Slot0: " + Answer(shown)[0] + "\n", Tap("CasualController.OnSlotClicked 0"));
    }

    [Fact]
    public void TheRemoveHintLeavesOnlyTheAnswersTiles()
    {
        Start("money=100", "hintUsed1=1");
        // Hint 1 takes 50 of the 100 coins and leaves only the tiles the answer needs, so the two
        // letter lists match once sorted.
        string shown = Tap("ScreenMainMenu.OnCasualButtonClicked", "ScreenDifficulty.OnGroupItemPlayClicked 0", "CasualController.OnHintClicked 1");
        Assert.Contains("coins 50", shown);
        Assert.Equal(Answer(shown).OrderBy(c => c), Tiles(shown).Values.OrderBy(c => c));
    }

    [Fact]
    public void AHintShortOfCoinsSaysSoAndChangesNothing()
    {
        Start("money=20", "hintUsed0=1");
        Play(0);
        string shown = Tap("CasualController.OnHintClicked 0");
        Assert.Contains("NOT ENOUGH COINS", shown);
        Assert.Contains("coins 20", shown);
        Assert.Equal(16, Tiles(shown).Count);
    }
}
