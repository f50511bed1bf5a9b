/*
 * Tests the Deadmatch and shop screens through the tap script. A Deadmatch answer comes from the
 * live scene: the question in the current position shows a sprite, and that sprite maps to a
 * deadmatch entry's question name. The round clock is read from the shown time text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class DeadmatchShopTests : GameTest
{
    private static string Pictured()
    {
        // Single throws unless exactly one active question is in the current position; the sprite
        // on its first child names the picture.
        DeadmatchQuestion current = FindAll<DeadmatchQuestion>().Single(q => q.ActivePosition == DeadmatchQuestion.Position.current);
        string sprite = current.transform.GetChild(0).GetComponent<tk2dBaseSprite>().CurrentSprite;
        return Weapons.deadmatch.Single(q => q.spriteName == sprite).nameQ;
    }

    private static float Clock(string shown)
    {
        return float.Parse(Regex.Match(shown, @"textTime: ([\d.]+)s").Groups[1].Value);
    }

    [Fact]
    public void DeadmatchScoresRightAnswersCostsTimeForWrongOnesAndKeepsTheBest()
    {
        Start();
        string shown = Tap("ScreenMainMenu.OnDeadmatchClicked");
        int right = Answer(shown, Pictured());
        shown = Tap("ScreenDeadGame.OnAnswerClicked " + right);
        Assert.Contains("textScore: 1\n", shown);
        float clock = Clock(shown);

        // A wrong answer keeps the score at 1 and takes about seven seconds off the clock.
        shown = Tap("ScreenDeadGame.OnAnswerClicked " + (Answer(shown, Pictured()) + 1) % 4);
        Assert.Contains("textScore: 1\n", shown);
        Assert.InRange(Clock(shown), clock - 7.1f, clock - 6.9f);

        shown = Tap("wait 60");
        Assert.Contains("[analytics] deadmatch End Finish 1", shown);
        Assert.Contains("NEW BEST SCORE", shown);
        Assert.Equal(1, PlayerPrefs.GetInt("dmch"));

        // Button 1 of the end dialog plays again; that unanswered game scores 0, and the best
        // stays 1.
        shown = Tap("Dialog.OnButtonPressed 1", "wait 60");
        Assert.Contains("SCORE: 0\n<size=44>BEST: 1", shown);
        Assert.Contains("== MainMenu", Tap("Dialog.OnButtonPressed 0"));
    }

    [Fact]
    public void TheShopShowsTheStoresPricesAndPaysOnlyAPaidPurchase()
    {
        Start();
        string shown = Tap("ScreenMainMenu.OnShopButtonClicked");
        Assert.Contains("textPrices0: $0.99\ntextPrices1: $1.99\ntextPrices2: $4.99\ntextPrices3: $9.99", shown);
        Assert.False(Child(Find<ScreenShop>(), "btnRestore").activeSelf);

        shown = Tap("ScreenShop.OnBuyPressed 0");
        Assert.Contains("[store] purchase coins_pack_0 not paid", shown);
        Assert.Contains("coins 0", shown);

        // From here on purchases are paid, so pack 2 gives 750 coins; Dispose turns this off
        // again.
        UnityPurchasing.paysPurchases = true;
        Assert.Contains("textMoney: 750", Tap("ScreenShop.OnBuyPressed 2"));
    }

    [Fact]
    public void TheShopsVideoPaysAndStartsTheMenusCooldown()
    {
        Start();
        string shown = Tap("ScreenMainMenu.OnShopButtonClicked", "ScreenShop.OnVideoPressed");
        Assert.Contains("[ad] rewardedVideo shown", shown);
        Assert.Contains("textMoney: 25", shown);
        // The video cooldown shows 14 or 15 minutes, and the main menu shows the same timer after
        // back.
        Assert.Matches("textVideo: 1[45]:[0-5][0-9]", shown);
        shown = Tap("back");
        Assert.Contains("== MainMenu", shown);
        Assert.Matches("textVideo: 1[45]:[0-5][0-9]", shown);
    }
}
