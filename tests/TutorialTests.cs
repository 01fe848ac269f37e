/*
 * Lines clicks the tutorial background to advance its text, and TapUntilTheConcertEnds taps 60
 * times. The tutorial test interleaves them with the menu actions each step asks for, then checks
 * that the tutorial is saved as done.
 */
using Xunit;

/// <summary>
/// Equipment and marketing, and the whole tutorial from a first start.
/// </summary>
public class TutorialTests : Play {

    const string Bg = "click Canvas/PanelTutorial/Bg";
    const string Close = "click Canvas/PanelMenuDetail/ButtonClose";
    const string Concert = "click Canvas/ButtonConcert";
    const string Equipment = "Canvas/PanelMenuDetail/2/Scroll View/Viewport/Content/1/";
    const string Marketing = "Canvas/PanelMenuDetail/3/Scroll View/Viewport/Content/1/";

    void Lines(int count) {
        for (int i = 0; i < count; i++) {
            Do(Bg);
        }
    }

    void TapUntilTheConcertEnds() {
        for (int i = 0; i < 60; i++) {
            Do("down Canvas/ButtonTap", "up Canvas/ButtonTap");
        }
    }

    [Fact]
    public void EquipmentRaisesTheConcertAndMarketingTheIncome() {
        Start();
        Do("click Canvas/PanelMenu/ButtonEquipment");
        Assert.Equal("Price: 10", Text(Equipment + "TextPrice"));
        Assert.Equal("+10/concert", Text(Equipment + "ButtonBuy/Text"));

        // Money starts at 10, so buying the first equipment level for 10 leaves 0. It also raises
        // the concert value to 20 and the next price to 20.
        Do("click " + Equipment + "ButtonBuy");
        Assert.Equal(0f, Numbers.moneyTotal);
        Assert.Equal("20", Text("Canvas/PanelTop/TextConcert"));
        Assert.Equal("Lv. 1", Text(Equipment + "TextLevel"));
        Assert.Equal("Price: 20", Text(Equipment + "TextPrice"));
        Assert.True(Said("sound: buy") && Text("Canvas/PanelAnimationTop/Firework/Text") == "Level Up!");

        // With no money left, the second buy only plays the refusal sound and the level stays 1.
        Do("click " + Equipment + "ButtonBuy");
        Assert.True(Said("sound: no"));
        Assert.Equal(1, Numbers.equipment[0]);

        // Saving 20 pays for one marketing level, leaving 0 and an income of 1 per second.
        Numbers.SaveMoney(20f);
        Do("click Canvas/PanelMenu/ButtonMarketing", "click " + Marketing + "ButtonBuy");
        Assert.Equal("1/s", Text("Canvas/PanelTop/TextIncome"));
        Do("wait 1");
        Assert.Equal(1f, Numbers.moneyTotal);

        // The income buff makes the next second pay 2, lifting the total from 1 to 3.
        BuffManager.instance.AddBuff(BuffManager.TYPE.INCOME, 120);
        Do("wait 1");
        Assert.Equal(3f, Numbers.moneyTotal);
    }

    [Fact]
    public void TutorialPlaysFromItsFirstLineToItsEnd() {
        Start(false);
        Lines(11);
        // At this step, buying marketing must leave its level at 0, before the equipment purchase
        // that follows.
        Do("click Canvas/PanelMenu/ButtonMarketing", "click Canvas/PanelMenu/ButtonEquipment", "click " + Marketing + "ButtonBuy");
        Assert.Equal(0, Numbers.marketing[0]);
        Do("click " + Equipment + "ButtonBuy", Close);
        Lines(3);
        Do(Concert);
        Lines(2);
        TapUntilTheConcertEnds();
        Assert.Equal("Wuhuuu~ Our videos get more viewer!", Text("Canvas/PanelTutorial/PanelText/TextContent"));

        Lines(11);
        Do("click Canvas/PanelMenu/ButtonMarketing", "click " + Marketing + "ButtonBuy", Close);
        Lines(2);
        Do(Concert);
        TapUntilTheConcertEnds();

        Lines(4);
        // The second card is clicked before the first, and afterwards the income buff is expected
        // to be worth 2.
        Do("wait 1", "click Canvas/PanelPhoneCall/Button", "wait 0.7", "click Canvas/PanelAlertPhoneCall/PanelBonus2/Button",
            "click Canvas/PanelAlertPhoneCall/PanelBonus1/Button", "wait 2.5", "click Canvas/PanelAlertPhoneCall/ButtonNo");
        Assert.Equal(2, BuffManager.instance.GetBuffValue(BuffManager.TYPE.INCOME));

        Lines(5);
        Do("click Canvas/PanelMenu/ButtonPowerUp", "click Canvas/PanelMenuDetail/4/Scroll View/Viewport/Content/3/ButtonBuy", Close);
        Lines(1);
        Do(Concert, "down Canvas/ButtonTap", "wait 5", "up Canvas/ButtonTap");
        Lines(5);
        Do("wait 0.1");

        // After the last lines the tutorial is saved as done and focus returns to play. The
        // sponsor's first call again comes about a minute later.
        Assert.True(PlayerPrefsX.GetBool("tutorial") && Numbers.isTutorialDone);
        Assert.False(Shown("Canvas/PanelTutorial"));
        Assert.Equal(GameplayManager.FOCUS.GAMEPLAY, GameplayManager.instance.GetFocus());
        Do("wait 59.5");
        Assert.False(Shown("Canvas/PanelPhoneCall"));
        Do("wait 1");
        Assert.True(Shown("Canvas/PanelPhoneCall"));
    }
}
