using System.Linq;
using TelraNix.LightningDatabase;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuExplainsTheLockPaysTheVideoAndQuitsOnBack()
    {
        Assert.Contains("== MainMenu | coins 0", Start("casualLevel0=8"));
        Assert.Contains("You need to complete 3 more levels", Tap("ScreenMainMenu.OnCompetitiveButtonClicked"));

        string shown = Tap("Dialog.OnButtonPressed 0", "ScreenMainMenu.OnVideoPressed");
        Assert.Contains("[ad] rewardedVideo shown", shown);
        Assert.Contains("coins 25", shown);
        Assert.Matches("textVideo: 1[45]:[0-5][0-9]", shown);
        Assert.Contains("Video ad is not ready yet", Tap("ScreenMainMenu.OnVideoPressed"));

        Tap("Dialog.OnButtonPressed 0", "back");
        Assert.True(game.HasQuit);
    }
}
