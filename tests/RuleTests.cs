/*
 * Calls the data and rule classes directly, without tapping screens: money and xp limits,
 * first-run defaults, the once-only handout of group and rank achievements, weapon picking and a
 * top-bar animation interrupted partway.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using PlayerData = DataController.PlayerData;

public class RuleTests : GameTest
{
    [Fact]
    public void MoneyShortTakesNothingAndXpStopsAtZero()
    {
        Saved("money=30", "xp=40");
        // A removal larger than the balance fails and changes nothing, while the exact balance
        // empties it.
        Assert.False(PlayerData.RemoveMoney(31));
        Assert.Equal(30, PlayerData.Money);
        Assert.True(PlayerData.RemoveMoney(30));
        Assert.Equal(0, PlayerData.Money);
        // Xp is clamped at zero rather than going negative.
        PlayerData.AddXp(-100);
        Assert.Equal(0, PlayerData.Xp);
    }

    [Fact]
    public void AFirstRunHasTheFirstGroupOpenOnLevelOneAndSoundsOn()
    {
        Saved();
        Assert.True(PlayerData.IsCasualUnlocked(0));
        Assert.False(PlayerData.IsCasualUnlocked(1));
        // Levels count from 1, and NextCasualLevel moves the group forward by one.
        Assert.Equal(1, PlayerData.CurrentCasualLevel(3));
        PlayerData.NextCasualLevel(3);
        Assert.Equal(2, PlayerData.CurrentCasualLevel(3));
        Assert.True(PlayerData.IsSounds() && PlayerData.IsMusic());
        // A zero stamp means no rewarded video has been watched yet.
        Assert.Equal(0, PlayerData.RewardedVideoStamp);
    }

    [Fact]
    public void GroupAchievementsComeOnceEachInStepOrder()
    {
        Saved("casualLevel2=3");
        // At level 3 of a four-level group, two steps are due. Each call hands out only the lowest
        // one still open and marks it done, so 25 comes first, then 50, then null.
        Assert.Equal(AchievementItem.AchName.Demolition25, AchievementController.CheckGroup(2, 4).type);
        Achievement next = AchievementController.CheckGroup(2, 4);
        Assert.Equal(AchievementItem.AchName.Demolition50, next.type);
        Assert.Equal(50, next.reward);
        Assert.Null(AchievementController.CheckGroup(2, 4));
        Assert.True(PlayerData.GetAchievement(AchievementItem.AchName.Demolition50).isCompleted);
    }

    [Fact]
    public void RankAchievementsComeOnceEachUpToTheRank()
    {
        Saved();
        // Rank 0 earns nothing; rank 2 yields Silver II and then Silver III, one per call.
        Assert.Null(AchievementController.CheckRank(0));
        Assert.Equal(AchievementItem.AchName.RankSilver2, AchievementController.CheckRank(2).type);
        Assert.Equal(AchievementItem.AchName.RankSilver3, AchievementController.CheckRank(2).type);
        Assert.Null(AchievementController.CheckRank(2));
    }

    [Fact]
    public void CompetitiveWeaponsAreDistinctAndWithinTheDifficulties()
    {
        Start();
        // Ten picks with no repeats, each with a difficulty from 3 to 5 inclusive.
        var picked = Weapons.GetWeapons(3, 5, 10);
        Assert.Equal(10, picked.Distinct().Count());
        Assert.All(picked, w => Assert.InRange(w.difficulty, 3, 5));
        // Deadmatch questions cover the whole list without repeats.
        Assert.Equal(Weapons.deadmatch.Count, Weapons.GetDeadmatchQuestions().Distinct().Count());
    }

    [Fact]
    public void TheTopBarShownAgainWhileSlidingOutStaysShown()
    {
        Start();
        TopBarController bar = Find<TopBarController>();
        bar.Hide(false);
        PlayerLoop.Run(0.1f);
        // Show called while the hide slide is running must win, leaving the bar active and back at
        // its shown height of 83.
        bar.Show(false);
        PlayerLoop.Run(1f);
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal(83f, bar.GetComponent<RectTransform>().anchoredPosition.y, 0.01f);
    }
}
