/*
 * Each test starts the game with Start, drives it through text commands such as clicks, presses,
 * key presses, ad results and waits, and then checks totals, panels, texts, focus and logged
 * lines. PickCard is shared by both sponsor tests and leaves the revealed card's alert open for
 * them to answer.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// GameplayManager's play, from the host on a game whose tutorial is done.
/// </summary>
public class PlayTests : Play {

    const string Phone = "Canvas/PanelAlertPhoneCall/";

    [Fact]
    public void ConcertEndsSoonerWithTapsAndPaysWithTheConcertBuff() {
        Start();
        Do("click Canvas/ButtonConcert");
        Assert.Matches("^music: genre[1-6] ", Engine.Log.FindLast(l => l.StartsWith("music:")));
        for (int i = 0; i < 10; i++) {
            Do("down Canvas/ButtonTap", "up Canvas/ButtonTap");
        }
        // Money starts at 10, and the concert's payout of 10 lands between 7.5 and 8 seconds after
        // the taps, so the total is still 10 here and 20 half a second later.
        Do("wait 7.5");
        Assert.Equal(10f, Numbers.moneyTotal);
        Do("wait 0.5");
        Assert.Equal(20f, Numbers.moneyTotal);
        Assert.True(Said("animation: Coin Payday") && Said("music: genre0 at volume 0.6"));

        // With the concert buff, one concert lifts the total from 20 to 40, a payout of 20 against
        // the 10 paid above.
        BuffManager.instance.AddBuff(BuffManager.TYPE.CONCERT, 120);
        Do("click Canvas/ButtonConcert", "wait 10");
        Assert.Equal(40f, Numbers.moneyTotal);

        // After these concerts, opening and closing the equipment menu is expected to bring up the
        // rating panel.
        Do("click Canvas/PanelMenu/ButtonEquipment", "click Canvas/PanelMenuDetail/ButtonClose");
        Assert.True(Shown("Canvas/PanelRate"));
    }

    [Theory]
    [InlineData("finish", 3f, "\"ADS Success!\"\n(Reward added..)")]
    [InlineData("skip", 2f, "\"ADS Skipped\"\n(You didn't get the reward..)")]
    [InlineData("none", 2f, "\"Reach daily ADS\"\n(Try again tomorrow..)")]
    public void GetDiamondPaysForAFinishedAd(string ad, float diamonds, string message) {
        Start();
        // Diamonds start at 2, and only a finished ad adds one; the debug text reports each of the
        // three outcomes.
        Do("ad " + ad, "click Canvas/PanelTop/ButtonDiamond", "click Canvas/PanelAlert/ButtonYes", "wait 0.1");
        Assert.Equal(diamonds, Numbers.diamondTotal);
        Assert.Equal(message, Text("Canvas/PanelDebug/Text"));
        Assert.Equal(GameplayManager.FOCUS.GAMEPLAY, GameplayManager.instance.GetFocus());
    }

    [Fact]
    public void EscapeAsksBeforeQuitting() {
        Start();
        Do("key escape", "click Canvas/PanelAlert/ButtonNo");
        Assert.Equal(GameplayManager.FOCUS.GAMEPLAY, GameplayManager.instance.GetFocus());
        Assert.False(Said("quit"));

        Do("key escape");
        // The click that confirms quitting is expected to make Host.Execute return false and to
        // log quit.
        Assert.False(Host.Execute("click Canvas/PanelAlert/ButtonYes"));
        Assert.True(Said("quit"));
    }

    [Fact]
    public void DailyGiftPaysOncePerDay() {
        Start();
        // With one marketing level bought first, the gift is expected to take money from 10 to 80
        // and diamonds from 2 to 3.
        Numbers.LevelUpMarketing(1);
        Do("click Canvas/PanelDailyGift/Button", "click Canvas/PanelAlertDailyGift/ButtonYes", "wait 0.1");
        Assert.Equal(10f + 10f + 60f, Numbers.moneyTotal);
        Assert.Equal(3f, Numbers.diamondTotal);
        Assert.False(Shown("Canvas/PanelDailyGift"));

        Start(false);
        Assert.False(Shown("Canvas/PanelDailyGift"));
    }

    //Waits for the sponsor's call and picks card 1 until it holds a prize or not, as wanted.
    void PickCard(bool prize) {
        // This makes up to 30 calls. Each one waits up to 80 seconds for the call, answers it and
        // reveals card 1. A card of the wrong kind is declined and the next call is awaited; after
        // 30 misses it returns and leaves the result to the caller's assertions.
        for (int call = 0; call < 30; call++) {
            for (int second = 0; second < 80 && !Shown("Canvas/PanelPhoneCall"); second++) {
                Do("wait 1");
            }
            Do("click Canvas/PanelPhoneCall/Button", "wait 0.7", "click " + Phone + "PanelBonus1/Button", "wait 2.5");
            if (Text(Phone + "TextContent") == (prize ? "Congratulation!" : "Bad Luck!")) {
                return;
            }
            Do("click " + Phone + "ButtonNo");
        }
    }

    [Theory]
    [InlineData("click " + Phone + "ButtonYes", "-3:59")]
    [InlineData("click " + Phone + "ButtonNo", "-1:59")]
    public void SponsorCallGivesABuffForAPrizeCard(string answer, string left) {
        Start();
        PickCard(true);
        // One second after the answer, accepting leaves the first buff slot showing -3:59 and
        // declining leaves it showing -1:59.
        Do(answer, "wait 1");
        Assert.Equal(left, Text("Canvas/PanelBuff/ButtonBuff1/TextTime"));
        Assert.Equal(GameplayManager.FOCUS.GAMEPLAY, GameplayManager.instance.GetFocus());
    }

    [Fact]
    public void SponsorCallsAfterAMinuteAndANoPrizeCardAsksForAnInterstitial() {
        Start();
        Do("wait 59.5");
        Assert.False(Shown("Canvas/PanelPhoneCall"));
        Do("wait 1");
        Assert.True(Shown("Canvas/PanelPhoneCall"));

        PickCard(false);
        Assert.False(Shown(Phone + "ButtonYes"));
        int interstitials = Count("interstitial shown");
        Do("click " + Phone + "ButtonNo");
        Assert.Equal(interstitials + 1, Count("interstitial shown"));
        Assert.Equal(GameplayManager.FOCUS.GAMEPLAY, GameplayManager.instance.GetFocus());
    }

    [Fact]
    public void GodHandRepeatsTapsWhileHeld() {
        Start();
        BuffManager.instance.AddBuff(BuffManager.TYPE.GODHAND, 300);
        Assert.True(Shown("Canvas/ButtonTap/Hold"));

        Do("down Canvas/ButtonTap");
        Assert.False(Shown("Canvas/ButtonTap/Hold"));
        Do("wait 1");
        // Holding for one second is expected to give 9 to 12 hit sounds. The count stays in that
        // range one second after release, so repeating stops when the button is let go.
        Assert.InRange(Count("sound: tapHit"), 9, 12);

        Do("up Canvas/ButtonTap", "wait 1");
        Assert.InRange(Count("sound: tapHit"), 9, 12);
    }
}
