using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The play screen: the focus that gates every input, the money texts, taps, concerts, passive
/// income and the buttons that open the dialogs. It also ends the tutorial at its last line.
/// </summary>
public class GameplayManager : MonoBehaviour {
    public static GameplayManager instance;

    /// <summary>
    /// GAMEPLAY at start; set by Focus.
    /// </summary>
    private FOCUS focus; //Current focus.

    private GlobalVariable globalVariable; //Centre of game variable with save and load system (local).

    private Transform panelAnimationTop; //Panel animation top.
    private Transform panelDailyGift; //Panel daily gift.
    private Transform hold; //Hold hint.

    private Text textMoney; //Text money.
    private Text textDiamond; //Text diamond.
    private Text textConcert; //Text concert value.
    private Text textIncome; //Text income.
    private Text textButtonConcert; //Text of the concert button.

    private bool isConcert; //Flag concert.
    private float concertTime; //Concert time left.
    private bool isHold; //Flag pointer held.
    private float holdTime; //Time since the last held tap.
    private float time; //Time since the last income.

    private const float CONCERT_TIME = 10f; //Length of a concert.
    private const float TAP_TIME = 0.2f; //What a tap takes off a concert.
    /// <summary>
    /// Checked against TutorialManager's line number every frame.
    /// </summary>
    private const int TUTORIAL_END = 63; //Last line of the tutorial.

    //Focus of input.
    public enum FOCUS {
        GAMEPLAY = 1,
        TUTORIAL = 2,
        ALERT = 3,
        MENUDETAIL = 4
    }

    // Use this for initialization. The UI is found here, since other managers call this one from
    // their Start.
    void Awake() {
        // Set in Awake, so other managers can use instance from their Start.
        instance = this;
        focus = FOCUS.GAMEPLAY;

        // GlobalVariable must be on this object and added before it.
        globalVariable = GetComponent<GlobalVariable>();

        Transform canvas = transform.parent.FindChild("Canvas");
        Transform panelTop = canvas.FindChild("PanelTop");
        Transform buttonConcert = canvas.FindChild("ButtonConcert");
        Transform buttonTap = canvas.FindChild("ButtonTap");

        panelAnimationTop = canvas.FindChild("PanelAnimationTop");
        panelDailyGift = canvas.FindChild("PanelDailyGift");
        hold = buttonTap.FindChild("Hold");

        textMoney = panelTop.FindChild("TextMoney").GetComponent<Text>();
        textDiamond = panelTop.FindChild("TextDiamond").GetComponent<Text>();
        textConcert = panelTop.FindChild("TextConcert").GetComponent<Text>();
        textIncome = panelTop.FindChild("TextIncome").GetComponent<Text>();
        textButtonConcert = buttonConcert.FindChild("Text").GetComponent<Text>();

        buttonConcert.GetComponent<Button>().onClick.AddListener(() => { ConcertButtonListener(); });

        panelTop.FindChild("ButtonDiamond").GetComponent<Button>().onClick.AddListener(() => {
            if (focus == FOCUS.GAMEPLAY) {
                Focus(FOCUS.ALERT);
                AlertManager.instance.Init(AlertManager.TYPE.BUYDIAMOND);
                AudioManager.instance.AudioButton();
            }
        });

        panelDailyGift.FindChild("Button").GetComponent<Button>().onClick.AddListener(() => {
            if (focus == FOCUS.GAMEPLAY) {
                Focus(FOCUS.ALERT);
                DailyGiftManager.instance.Init();
                AudioManager.instance.AudioButton();
            }
        });

        canvas.FindChild("PanelPhoneCall").FindChild("Button").GetComponent<Button>().onClick.AddListener(() => { PhoneButtonListener(); });

        // The tap button's listeners are added here in code, and Host's down and up commands
        // invoke them.
        EventTrigger trigger = buttonTap.GetComponent<EventTrigger>();

        EventTrigger.Entry down = new EventTrigger.Entry();
        down.eventID = EventTriggerType.PointerDown;
        down.callback.AddListener((data) => { PointerDownListener(); });
        trigger.triggers.Add(down);

        EventTrigger.Entry up = new EventTrigger.Entry();
        up.eventID = EventTriggerType.PointerUp;
        up.callback.AddListener((data) => { PointerUpListener(); });
        trigger.triggers.Add(up);
    }

    void Start() {
        textButtonConcert.text = "Concert";

        RefreshValue();
        RefreshOnlyMoney();

        // Shown only if today's gift has not been claimed.
        panelDailyGift.GetComponent<AnimationController>().SetActive(!globalVariable.IsDailyGiftClaimed());
    }

    // Update is called once per frame
    void Update() {
        time += Time.deltaTime;

        //Passive income every second.
        if (time >= 1f) {
            // The remainder past one second is kept: 1.3 leaves 0.3. At most one payout runs per
            // frame.
            time--;

            globalVariable.SaveMoney(globalVariable.moneyIncrement * BuffManager.instance.GetBuffValue(BuffManager.TYPE.INCOME));
            RefreshOnlyMoney();
        }

        //God hand taps again every 0.1 s while the pointer is held.
        if (isHold && BuffManager.instance.GetBuffValue(BuffManager.TYPE.GODHAND) == 1) {
            holdTime += Time.deltaTime;

            if (holdTime >= 0.1f) {
                holdTime -= 0.1f;
                Tap();
            }
        }

        if (isConcert) {
            // The concert waits while a tutorial line is shown.
            if (focus != FOCUS.TUTORIAL || IsTutorialStep(4, 9, 17)) {
                concertTime -= Time.deltaTime;
            }

            if (concertTime <= 0f) {
                ConcertEnd();
            } else {
                // Shows whole seconds rounded up: 9.3 shows 10 and 0.2 shows 1. It never shows 0,
                // since the concert ends first.
                textButtonConcert.text = string.Empty + ((int) concertTime + 1);
            }
        }

        if (focus == FOCUS.GAMEPLAY && Input.GetKeyDown(KeyCode.Escape)) {
            Focus(FOCUS.ALERT);
            AlertManager.instance.Init(AlertManager.TYPE.EXIT);
        }

        if (focus == FOCUS.TUTORIAL && TutorialManager.instance.GetTutorialNow() == TUTORIAL_END) {
            TutorialEnd();
        }
    }

    //The tutorial waits at one of these pointer steps, with the pointer shown.
    private bool IsTutorialStep(params int[] steps) {
        // While a text line shows, the pointer is hidden and no step counts.
        if (focus != FOCUS.TUTORIAL || !TutorialManager.instance.GetPointer().gameObject.activeSelf) {
            return false;
        }

        return System.Array.IndexOf(steps, TutorialManager.instance.GetPointerNow()) >= 0;
    }

    private void NextTutorial() {
        TutorialManager.instance.NextPointer();
        TutorialManager.instance.Next();
        TutorialManager.instance.Show();
    }

    private void TutorialEnd() {
        // The flag is saved as "tutorial", which GlobalVariable reads back on load.
        TutorialManager.instance.Close();

        PlayerPrefsX.SetBool("tutorial", true);
        globalVariable.isTutorialDone = true;

        PhoneCallManager.instance.SetInit();

        Focus(FOCUS.GAMEPLAY);
    }

    private void PointerDownListener() {
        // The first press hides the hold hint.
        HoldVisualize(false);

        isHold = true;
        holdTime = 0f;

        // The press itself counts as one tap; held taps follow from Update.
        Tap();
    }

    private void Tap() {
        if (focus == FOCUS.GAMEPLAY || IsTutorialStep(4, 9, 17)) {
            AudioManager.instance.AudioTap();

            if (isConcert) {
                // Each tap takes 0.2 s off, so 50 taps end a 10 s concert with no time passing.
                concertTime -= TAP_TIME;
            }
        }
    }

    private void ConcertButtonListener() {
        // A running concert cannot be started again.
        if (!isConcert && (focus == FOCUS.GAMEPLAY || IsTutorialStep(3, 8, 16))) {
            isConcert = true;
            concertTime = CONCERT_TIME;

            // Random.Range with ints leaves out the upper bound, giving 1 to 6; genre 0 is played
            // at the end.
            AudioManager.instance.AudioGenre(Random.Range(1, 7));
            CameraManager.instance.InitShakeLoop(0.05f);

            if (focus == FOCUS.TUTORIAL) {
                NextTutorial();
            }
        }
    }

    private void ConcertEnd() {
        isConcert = false;
        textButtonConcert.text = "Concert";

        // Paid at the end, with the buff as it is at that moment.
        globalVariable.SaveMoney(globalVariable.moneyConcert * BuffManager.instance.GetBuffValue(BuffManager.TYPE.CONCERT));
        RefreshOnlyMoney();

        panelAnimationTop.FindChild("Coin").GetComponent<Animator>().Play("Payday");
        AudioManager.instance.AudioMoney();

        CameraManager.instance.InitShakeLoopEnd();
        AudioManager.instance.AudioGenre(0);

        if (IsTutorialStep(4, 9, 17)) {
            NextTutorial();
        } else if (globalVariable.isTutorialDone && !globalVariable.isRate) {
            // Asks for a rating after a concert only once the tutorial is done and the game is not
            // yet rated.
            MenuManager.instance.IsRate(true);
        }
    }

    private void PhoneButtonListener() {
        if (focus == FOCUS.GAMEPLAY) {
            Focus(FOCUS.ALERT);
            PhoneCallManager.instance.Init();

        } else if (IsTutorialStep(10)) {
            NextTutorial();
            PhoneCallManager.instance.Init();
        }
    }

    public void Focus(FOCUS focus) {
        this.focus = focus;
    }

    public FOCUS GetFocus() {
        return focus;
    }

    public void RefreshOnlyMoney() {
        textMoney.text = globalVariable.MoneyToString(globalVariable.moneyTotal);
        textDiamond.text = string.Empty + globalVariable.diamondTotal;
    }

    public void RefreshValue() {
        float concert = globalVariable.moneyConcert * BuffManager.instance.GetBuffValue(BuffManager.TYPE.CONCERT);
        float income = globalVariable.moneyIncrement * BuffManager.instance.GetBuffValue(BuffManager.TYPE.INCOME);

        textConcert.text = globalVariable.MoneyToString(concert);
        textIncome.text = globalVariable.MoneyToString(income) + "/s";
    }

    public void PointerUpListener() {
        // Stops the held taps; holdTime is reset on the next press.
        isHold = false;
    }

    public void HoldVisualize(bool b) {
        hold.gameObject.SetActive(b);
    }

}
