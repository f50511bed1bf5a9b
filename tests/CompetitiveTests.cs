/*
 * Plays competitive mode through the tap script. Each test seeds saved data and moves from the
 * lobby into a round of five questions. It answers by finding the button that holds the pictured
 * skin's name. The assertions read scores, XP, rank text and analytics lines from the shown
 * screen, and the saved XP.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;
using PlayerData = DataController.PlayerData;

public class CompetitiveTests : GameTest
{
    private static string Skin(string shown)
    {
        // The sprite after the slash in the image line names the pictured weapon; its skin name is
        // the right button's text.
        string sprite = Regex.Match(shown, @"imgImage: \[\w+/(\w+)\]").Groups[1].Value;
        return Weapons.groups.SelectMany(g => g.weapons).Single(w => w.spriteName == sprite).nameSkin;
    }

    private string WinRound()
    {
        string shown = Tap("ScreenMainMenu.OnCompetitiveButtonClicked", "ScreenLobby.OnPlayPressed");
        // Five right answers in a row, one for each question of the round.
        for (int round = 0; round < 5; round++)
        {
            shown = Tap("ScreenCompGame.OnAnswerClicked " + Answer(shown, Skin(shown)));
        }
        return shown;
    }

    [Fact]
    public void TheLobbyShowsTheRankAndPlaysOnlyAnOpenArea()
    {
        Start("compUnlocked=1");
        string shown = Tap("ScreenMainMenu.OnCompetitiveButtonClicked");
        Assert.Contains("textRankName: Silver I\n", shown);
        Assert.Contains("textXP: 0/200", shown);
        Assert.Contains("textDesc: Reach Silver III to unlock", shown);

        // Dragging the pointer from 500 to 300 snaps to the next area, which needs rank 2 and sits
        // near x 0; Play there keeps the lobby shown.
        shown = Tap("mouse 500", "HorizontalSnapScroll.BeginDrag", "mouse 300", "HorizontalSnapScroll.EndDrag", "ScreenLobby.OnPlayPressed");
        CompetitiveArea area = Find<HorizontalSnapScroll>().GetSelectedArea();
        Assert.Equal(2, area.rankToUnlock);
        Assert.InRange(area.rect.position.x, -1f, 1f);
        Assert.Contains("== Lobby", shown);

        shown = Tap("HorizontalSnapScroll.BeginDrag", "mouse 500", "HorizontalSnapScroll.EndDrag", "ScreenLobby.OnPlayPressed");
        Assert.Contains("[analytics] competitive Start 300 0", shown);
        Assert.Contains("textRound: 1/5", shown);
        Assert.Contains("textScore: 0/300", shown);
    }

    [Fact]
    public void RightAnswersScoreBySpeedAboveTheFloorAndWin()
    {
        Start("compUnlocked=1");
        string shown = Tap("ScreenMainMenu.OnCompetitiveButtonClicked", "ScreenLobby.OnPlayPressed");
        // After 3 seconds a wrong button (the one after the right one, modulo 4) scores nothing;
        // the next right answer, given at once, scores 61 to 99 by its speed.
        shown = Tap("wait 3", "ScreenCompGame.OnAnswerClicked " + (Answer(shown, Skin(shown)) + 1) % 4);
        Assert.Contains("textScore: 0/300", shown);
        shown = Tap("ScreenCompGame.OnAnswerClicked " + Answer(shown, Skin(shown)));
        int score = int.Parse(Regex.Match(shown, @"textScore: (\d+)/300").Groups[1].Value);
        Assert.InRange(score, 61, 99);
        Assert.Contains("textRound: 3/5", shown);

        // A right answer given after 10 seconds adds exactly 60.
        shown = Tap("wait 10", "ScreenCompGame.OnAnswerClicked " + Answer(shown, Skin(shown)));
        Assert.Contains("textScore: " + (score + 60) + "/300", shown);
    }

    [Fact]
    public async Task AQuestionWithOnlyThreeWrongNamesShowsThemAll()
    {
        Start("compUnlocked=1");
        // Drops the first wrong name of every weapon in the shared weapon data.
        Weapons.groups.SelectMany(g => g.weapons).ToList().ForEach(w => w.alternatives.RemoveAt(0));
        string shown = null;
        Task play = Task.Run(() => shown = Tap("ScreenMainMenu.OnCompetitiveButtonClicked", "ScreenLobby.OnPlayPressed"));
        // Play runs on another task, so if it never returns the test fails after ten seconds
        // instead of hanging.
        Assert.Same(play, await Task.WhenAny(play, Task.Delay(10000)));
        Weapon asked = Weapons.groups.SelectMany(g => g.weapons).First(w => w.nameSkin == Skin(shown));
        Assert.All(asked.alternatives, name => Assert.Contains(": " + name + "\n", shown));
    }

    [Fact]
    public void TheRoundEndsWhenTheClockRunsOut()
    {
        Start("compUnlocked=1");
        // Forty seconds with no answer ends the round as a loss, logged as No Time.
        string shown = Tap("ScreenMainMenu.OnCompetitiveButtonClicked", "ScreenLobby.OnPlayPressed", "wait 40");
        Assert.Contains("[analytics] competitive Complete (No Time) 300 0", shown);
        Assert.Contains("textHead: YOU LOSE", shown);
    }

    [Fact]
    public void AWinAddsXpAndDoubleXpRanksUpWithItsAchievement()
    {
        Start("compUnlocked=1", "money=10");
        string shown = WinRound();
        Assert.Contains("textHead: YOU WIN", shown);
        Assert.Contains("textCorrect: 5", shown);
        Assert.Contains("textXP: 100/200", shown);

        // Doubling lifts 100 XP to 200, reaching Silver II with its achievement text.
        shown = Tap("ScreenCompResult.OnDoubleXpPressed");
        Assert.Equal(200, PlayerData.Xp);
        Assert.Contains("textRankName: Silver II\n", shown);
        Assert.Contains("textDesc: Reach rank Silver II", shown);
        Assert.Contains("coins 50", shown);
    }

    [Fact]
    public void DoubleXpShortOfCoinsSaysSo()
    {
        Start("compUnlocked=1");
        WinRound();
        Assert.Contains("You don't have enough coins to double your XP.", Tap("ScreenCompResult.OnDoubleXpPressed"));
        Assert.Equal(100, PlayerData.Xp);
    }

    [Fact]
    public void ALossTakesXpAndRetryLeadsToTheLobbyBelowTheAreasRank()
    {
        Start("compUnlocked=1", "xp=650");
        // From 650 XP, the area one drag away is played and left at once with back, which is
        // logged as a Break.
        string shown = Tap("ScreenMainMenu.OnCompetitiveButtonClicked", "mouse 500", "HorizontalSnapScroll.BeginDrag", "mouse 300", "HorizontalSnapScroll.EndDrag",
            "ScreenLobby.OnPlayPressed", "back");
        Assert.Contains("[analytics] competitive Break 500 0", shown);
        Assert.Contains("textHead: YOU LOSE", shown);
        Assert.Contains("textXp: - 200", shown);
        // The loss takes 200, so 650 - 200 = 450, which is still Silver II; retry then returns to
        // the lobby instead of replaying that area.
        Assert.Equal(450, PlayerData.Xp);
        Assert.Contains("textRankName: Silver II\n", shown);
        Assert.Contains("== Lobby", Tap("ScreenCompResult.OnRetryPressed"));
    }

    [Fact]
    public void ALossAtNoXpTakesNothingAndRetryPlaysAgain()
    {
        Start("compUnlocked=1");
        // Leaving at 0 XP takes nothing, and retry starts a new round at once.
        string shown = Tap("ScreenMainMenu.OnCompetitiveButtonClicked", "ScreenLobby.OnPlayPressed", "back");
        Assert.Contains("textXP: 0/200", shown);
        Assert.Equal(0, PlayerData.Xp);
        Assert.Contains("== CompGame", Tap("ScreenCompResult.OnRetryPressed"));
    }
}
