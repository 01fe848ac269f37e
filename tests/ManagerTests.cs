/*
 * Drives the game's managers through the host's text commands (click, down, up, wait) and checks
 * the results in the scene tree, in Engine.Log and in the saved numbers. Every test first calls
 * Start, which loads a new game on this fixture's own prefs file with the tutorial marked done.
 * Because of that, no save carries over between tests. Sounds, ads and opened URLs are checked as
 * lines in the log.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The first commit's managers, each played from the host on a game whose tutorial is done.
/// </summary>
public class ManagerTests : Play {

    /// <summary>
    /// Detail panels are children named by number: the equipment button opens 2, the wardrobe opens
    /// 5, and the power-up items sit under 4.
    /// </summary>
    const string Menu = "Canvas/PanelMenu/";
    const string Detail = "Canvas/PanelMenuDetail/";
    const string PowerUp = Detail + "4/Scroll View/Viewport/Content/";
    const string Wardrobe = Detail + "5/Scroll View/Viewport/Content/";
    const string Bar = "Canvas/PanelBuff/";

    [Fact]
    public void MenuOpensSwitchesClosesAndWaitsForAlerts() {
        Start();
        Do("click " + Menu + "ButtonEquipment");
        Assert.True(Shown("Canvas/PanelBlack") && Shown(Detail + "2"));
        Assert.True(Said("interstitial shown"));

        Do("click " + Menu + "ButtonWardrobe");
        Assert.True(Shown(Detail + "5") && !Shown(Detail + "2"));

        // After IsRate(true), closing the menu brings up the rate panel and moves focus to ALERT;
        // while that focus holds, a menu button opens nothing.
        MenuManager.instance.IsRate(true);
        Do("click " + Detail + "ButtonClose");
        Assert.False(Shown(Detail.TrimEnd('/')));
        Assert.True(Shown("Canvas/PanelRate"));
        Assert.Equal(GameplayManager.FOCUS.ALERT, GameplayManager.instance.GetFocus());

        Do("click " + Menu + "ButtonPowerUp");
        Assert.False(Shown(Detail.TrimEnd('/')));
    }

    [Fact]
    public void PowerUpsCostDiamondsAndTurnOnTheirBuff() {
        Start();
        // The item 1 buy is refused with the no sound, and the 2 diamonds of the new game stay.
        Do("click " + Menu + "ButtonPowerUp", "click " + PowerUp + "1/ButtonBuy");
        Assert.True(Said("sound: no"));
        Assert.Equal(2f, Numbers.diamondTotal);

        // Item 3 spends both diamonds, shows the firework text, puts its icon in the first bar
        // slot and shows the hold marker on the tap button.
        Do("click " + PowerUp + "3/ButtonBuy");
        Assert.Equal("Buff On!", Text("Canvas/PanelAnimationTop/Firework/Text"));
        Assert.True(Said("sound: buy"));
        Assert.Equal(0f, Numbers.diamondTotal);
        Assert.Equal("buff3", Host.Find(Bar + "ButtonBuff1").GetComponent<Image>().sprite.name);
        Assert.True(Shown("Canvas/ButtonTap/Hold"));

        Numbers.SaveDiamond(3f);
        Do("click " + PowerUp + "2/ButtonBuy");
        Assert.Equal(0f, Numbers.diamondTotal);
        Assert.Equal(4, BuffManager.instance.GetBuffValue(BuffManager.TYPE.CONCERT));
    }

    [Fact]
    public void BuffBarPacksCountsDownStacksAndEnds() {
        Start();
        Assert.Equal(1, BuffManager.instance.GetBuffValue(BuffManager.TYPE.INCOME));
        Assert.Equal(0, BuffManager.instance.GetBuffValue(BuffManager.TYPE.GODHAND));
        Assert.False(Shown(Bar.TrimEnd('/')));

        BuffManager.instance.AddBuff(BuffManager.TYPE.CONCERT, 120);
        BuffManager.instance.AddBuff(BuffManager.TYPE.GODHAND, 300);
        Assert.Equal("x2", Text(Bar + "ButtonBuff1/Text"));
        Assert.Equal(1, BuffManager.instance.GetBuffValue(BuffManager.TYPE.GODHAND));
        Assert.False(Shown(Bar + "ButtonBuff2/Text"));

        // A second CONCERT stacks: 120 + 200 = 320 seconds, and x2 becomes x4, while GODHAND keeps
        // its 300 seconds in slot 2.
        BuffManager.instance.AddBuff(BuffManager.TYPE.CONCERT, 200);
        Assert.Equal("x4", Text(Bar + "ButtonBuff1/Text"));
        Assert.Equal(4, BuffManager.instance.GetBuffValue(BuffManager.TYPE.CONCERT));

        Do("wait 1");
        // After 1 second, 319 seconds show as -5:19 and 299 as -4:59.
        Assert.Equal("-5:19", Text(Bar + "ButtonBuff1/TextTime"));
        Assert.Equal("-4:59", Text(Bar + "ButtonBuff2/TextTime"));

        Do("wait 295");
        // At 296 seconds, 320 - 296 = 24 and 300 - 296 = 4 seconds are left.
        Assert.Equal("-0:24", Text(Bar + "ButtonBuff1/TextTime"));
        Assert.Equal("-0:04", Text(Bar + "ButtonBuff2/TextTime"));

        Do("wait 5");
        // At 301 seconds GODHAND is over: slot 2 hides and slot 1 keeps CONCERT's icon.
        Assert.Equal("buff2", Host.Find(Bar + "ButtonBuff1").GetComponent<Image>().sprite.name);
        Assert.False(Shown(Bar + "ButtonBuff2"));

        Do("wait 20");
        // At 321 seconds CONCERT's 320 are over too, so the whole bar hides.
        Assert.False(Shown(Bar.TrimEnd('/')));

        BuffManager.instance.AddBuff(BuffManager.TYPE.INCOME, 601);
        Do("wait 2");
        Assert.Equal("x4", Text(Bar + "ButtonBuff1/Text"));
    }

    [Fact]
    public void WardrobeBuysWithGemsAndDressesEveryPart() {
        Start();
        Numbers.SaveDiamond(3f);
        Do("click " + Menu + "ButtonWardrobe", "click " + Wardrobe + "2/ButtonBuy");
        Assert.Equal("Equip", Text(Wardrobe + "2/ButtonBuy/Text"));
        Assert.Equal(0f, Numbers.diamondTotal);

        // The second click dresses each costume part in the set 2 sprites (checked on the body and
        // the lower right leg), hides item 2's button and shows item 1's again.
        Do("click " + Wardrobe + "2/ButtonBuy");
        Transform sprite = Host.Find("Gameplay/Character/Sprite");
        Assert.Equal("body2", sprite.FindChild("Body").FindChild("Costume").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("lowerLegRight2", sprite.FindChild("RightLeg").FindChild("Lower").FindChild("Costume").GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(Shown(Wardrobe + "2/ButtonBuy"));
        Assert.True(Shown(Wardrobe + "1/ButtonBuy"));

        Do("click " + Wardrobe + "3/ButtonBuy");
        Assert.True(Said("sound: no"));
        Assert.Equal("Buy", Text(Wardrobe + "3/ButtonBuy/Text"));
    }

    [Theory]
    [InlineData(2, "NOT BAD!", false)]
    [InlineData(3, "GOOD!", true)]
    public void RatingGrantsDiamondsAndOpensTheStoreFromThreeStars(int stars, string name, bool store) {
        Start();
        RateManager.instance.Init();
        Assert.False(Shown("Canvas/PanelRate/ButtonOk"));

        Do("click Canvas/PanelRate/Star/" + stars);
        Assert.Equal(name, Text("Canvas/PanelRate/TextRate"));
        // Stars up to the chosen one are full (r = 1) and the next is dimmed (r = .5).
        Assert.Equal(1f, Host.Find("Canvas/PanelRate/Star/" + stars + "/Star").GetComponent<Image>().color.r);
        Assert.Equal(.5f, Host.Find("Canvas/PanelRate/Star/" + (stars + 1) + "/Star").GetComponent<Image>().color.r);

        Do("click Canvas/PanelRate/ButtonOk");
        // Both ratings end with 5 diamonds and the rate flag saved; only 3 stars open the store
        // page for the bundle identifier.
        Assert.Equal(5f, Numbers.diamondTotal);
        Assert.Equal(store, Said("open url: market://details?id=idol.manager"));
        Assert.True(PlayerPrefsX.GetBool("rate"));
        Assert.Equal(GameplayManager.FOCUS.GAMEPLAY, GameplayManager.instance.GetFocus());
    }

    [Fact]
    public void MessageHidesFiveSecondsLater() {
        Start();
        DebugManager.instance.Debug("hello");
        // The second message restarts the five seconds: 4.9 seconds after it, the panel still
        // shows although 8.9 have passed since the first, and at 5.1 seconds it hides.
        Do("wait 4");
        DebugManager.instance.Debug("again");
        Assert.Equal("again", Text("Canvas/PanelDebug/Text"));

        Do("wait 4.9");
        Assert.True(Shown("Canvas/PanelDebug"));
        Do("wait 0.2");
        Assert.False(Shown("Canvas/PanelDebug"));
    }

    [Fact]
    public void SoundsThrottleTapsSetGenreVolumesAndWhistle() {
        Start();
        // Two taps give two tapHit sounds but only one other tap sound; a press 0.8 seconds later
        // adds the second one.
        Do("down Canvas/ButtonTap", "up Canvas/ButtonTap", "down Canvas/ButtonTap", "up Canvas/ButtonTap");
        Assert.Equal(2, Count("sound: tapHit"));
        Assert.Single(Engine.Log.FindAll(l => l.StartsWith("sound: tap") && l != "sound: tapHit"));
        Do("wait 0.8", "down Canvas/ButtonTap");
        Assert.Equal(2, Engine.Log.FindAll(l => l.StartsWith("sound: tap") && l != "sound: tapHit").Count);

        AudioSource bgm = Host.Find("Audio/BGM").GetComponent<AudioSource>();
        // Expected BGM volume by genre index 0 to 6; each genre also switches the clip to "genre"
        // plus the index.
        float[] volume = { .6f, 1f, .2f, .4f, .35f, .5f, .4f };
        for (int genre = 0; genre < 7; genre++) {
            AudioManager.instance.AudioGenre(genre);
            Assert.Equal(volume[genre], bgm.volume);
            Assert.Equal("genre" + genre, bgm.clip.name);
        }

        Do("wait 44");
        Assert.False(Said("sound: whistle"));
        Do("wait 1");
        Assert.True(Said("sound: whistle"));
    }

    [Fact]
    public void CameraShakesAndComesBack() {
        Start();
        Transform camera = Host.Find("Main Camera");
        // A start position away from the origin shows that the shake returns to where the camera
        // was.
        camera.localPosition = new Vector3(1f, 2f, 3f);

        AudioManager.instance.AudioNo();
        Do("wait 0.05");
        Assert.NotEqual(1f, camera.localPosition.x);
        Do("wait 0.5");
        Assert.Equal(new Vector3(1f, 2f, 3f), camera.localPosition);

        AudioManager.instance.AudioNo();
        Do("wait 0.05");
        // A looping shake keeps moving the camera through 5 seconds until InitShakeLoopEnd; within
        // 0.5 seconds after that, it is back.
        CameraManager.instance.InitShakeLoop(0.05f);
        Do("wait 5");
        Assert.NotEqual(new Vector3(1f, 2f, 3f), camera.localPosition);
        CameraManager.instance.InitShakeLoopEnd();
        Do("wait 0.5");
        Assert.Equal(new Vector3(1f, 2f, 3f), camera.localPosition);
    }

    [Fact]
    public void RunsAfterTheirDelayAndOnGuiUntilAborted() {
        Start();
        int ran = 0;
        // At 0.45 seconds the 0.5 second delay has not passed; by 1.45 seconds the action has run
        // exactly once.
        Run.After(0.5f, () => { ran++; });
        Do("wait 0.45");
        Assert.Equal(0, ran);
        Do("wait 1");
        Assert.Equal(1, ran);

        int drawn = 0;
        // The OnGUI action runs while the run is scheduled; within 0.1 seconds of abort it stops,
        // and no scheduled item is left.
        Run run = CoroutineHelper.Instance.Add(new Run { onGUIaction = () => { drawn++; } });
        Do("wait 0.1");
        Assert.True(drawn > 0);
        run.abort = true;
        Do("wait 0.1");
        int after = drawn;
        Do("wait 0.1");
        Assert.Equal(after, drawn);
        Assert.Equal(0, CoroutineHelper.Instance.ScheduledOnGUIItems);

        // Window ids come out consecutively, from 1340 up.
        int id = GUIHelper.GetFreeWindowID();
        Assert.Equal(id + 1, GUIHelper.GetFreeWindowID());
        Assert.True(id >= 1340);
    }
}
