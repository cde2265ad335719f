/*
 * Checks the hud on a fresh World: the ending text with the highscore it saves, and the coin count
 * after a second Initialize.
 */
using mmp1;

namespace tests;

public class HudTests
{
    [Fact]
    public void EndingKeepsTheMarginOverTheHighscoreItSaves()
    {
        // With no highscore file, 200 points beat it.
        File.Delete("./Assets/Highscore.txt");
        var world = new World();
        world.Hud.IncrementScore(Points.Coin);

        // The second call must still show the 200 margin after the first has saved 200.
        world.Hud.DisplayEndingText();
        world.Hud.DisplayEndingText();

        Assert.Contains("You Beat your Highscore by 200 Points!", world.Shown("endingDisplayText"));
        Assert.Equal("200", HighscoreParser.GetHighscore());
        File.Delete("./Assets/Highscore.txt");
    }

    [Fact]
    public void CoinCountStartsAgainAfterARestart()
    {
        var world = new World();
        world.Hud.IncrementCoins();

        world.Hud.Initialize();
        world.Hud.IncrementCoins();

        Assert.Equal("x1", world.Shown("coinText"));
    }
}
