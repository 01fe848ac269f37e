/*
 * A first start shows the tutorial with 10 money and 2 diamonds, and a second start after saving
 * keeps the progress. The saves add to the totals, so 10 + 1490 = 1500 shows as 1.5K and 2 + 3 =
 * 5.
 */
using Xunit;

public class StartTests : Play {

    [Fact]
    public void FirstStartShowsTheTutorialAndASecondKeepsTheProgress() {
        Start(false);

        Assert.Equal("Hello!!\nAre you my new manager?", Text("Canvas/PanelTutorial/PanelText/TextContent"));
        Assert.True(Said("music: genre0 at volume 0.6"));
        Assert.Equal("10", Text("Canvas/PanelTop/TextMoney"));
        Assert.Equal("2", Text("Canvas/PanelTop/TextDiamond"));

        Numbers.SaveMoney(1490f);
        Numbers.SaveDiamond(3f);
        PlayerPrefsX.SetBool("tutorial", true);
        Start(false);

        Assert.False(Shown("Canvas/PanelTutorial"));
        Assert.Equal("1.5K", Text("Canvas/PanelTop/TextMoney"));
        Assert.Equal("5", Text("Canvas/PanelTop/TextDiamond"));
    }

}
