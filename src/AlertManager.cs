/*
 * Shows a modal yes/no alert over a black backdrop for one of two cases: getting a diamond by
 * watching a rewarded ad, or quitting the game. Init sets the title and body text for the chosen
 * type and opens the panels. The button listeners wired in Start then act on that stored type. A
 * yes on the diamond alert starts the ad and closes the alert at once, so the reward comes later
 * from the ad's result callback, which reads the same stored type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AlertManager : MonoBehaviour {
    public static AlertManager instance;

    /// <summary>
    /// Read by the yes button and, later, by the ad result callback, so a new Init before the ad
    /// ends changes which branch the callback takes.
    /// </summary>
    private TYPE type; //Type of current alert.

    private Transform panelBlack; //Panel black.
    private Transform panelAlert; //Panel alert.
    private Transform panelAnimationTop; //Panel animation top.
    private Text textTitle; //Text title.
    private Text textContent; //Text content.

    //Type of alert.
    public enum TYPE {
        BUYDIAMOND = 1,
        EXIT = 2
    }

    // Use this for initialization
    void Start () {
        // The static reference is set in Start, so other components can reach it only after this
        // Start has run.
        instance = this;

        Transform canvas = transform.parent.FindChild("Canvas");

        panelBlack = canvas.FindChild("PanelBlack");
        panelAlert = canvas.FindChild("PanelAlert");
        panelAnimationTop = canvas.FindChild("PanelAnimationTop");
        textTitle = panelAlert.FindChild("TextTitle").GetComponent<Text>();
        textContent = panelAlert.FindChild("TextContent").GetComponent<Text>();

        Button buttonYes = panelAlert.FindChild("ButtonYes").GetComponent<Button>();
        buttonYes.onClick.AddListener(() => { ButtonYesListener(); });

        Button buttonNo = panelAlert.FindChild("ButtonNo").GetComponent<Button>();
        buttonNo.onClick.AddListener(() => { ButtonNoListener(); });

    }

    public void Init(TYPE type) {
        this.type = type;

        if (this.type == TYPE.BUYDIAMOND) {
            textTitle.text = "- GET DIAMOND -";
            textContent.text = "By watching ADS from our partner, you will rewarded 1 diamond.\n\nIs that okay for you?";

        } else if(this.type == TYPE.EXIT) {
            textTitle.text = "- EXIT GAME -";
            textContent.text = "Are you sure want to exit the game?\n(Power up, and concert progress will be reseted)";

        } else {
            // Any value outside the two named cases blanks both texts; the yes button then does
            // nothing, but the no button still closes the alert.
            textTitle.text = string.Empty;
            textContent.text = string.Empty;
        }

        panelBlack.gameObject.SetActive(true);
        panelAlert.GetComponent<AnimationController>().SetActive(true);

    }

    private void ButtonYesListener() {
        if(this.type == TYPE.BUYDIAMOND) {

            // A false return means no ad was ready, so no result callback will come and only the
            // message is shown.
            if (!ShowRewardVideo(HandleShowResult)) {
                string alert = "\"Reach daily ADS\"\n(Try again tomorrow..)";
                DebugManager.instance.Debug(string.Empty + alert);
            }

            // Closes the alert whether or not the ad started, which also restores gameplay focus
            // and plays the button sound.
            ButtonNoListener();

        } else if(this.type == TYPE.EXIT) {
            Application.Quit();
        }

    }

    private void ButtonNoListener() {
        GameplayManager.instance.Focus(GameplayManager.FOCUS.GAMEPLAY);

        panelBlack.gameObject.SetActive(false);
        panelAlert.GetComponent<AnimationController>().SetActive(false);

        AudioManager.instance.AudioButton();
    }

    //Show reward video.
    private bool ShowRewardVideo(System.Action<ShowResult> handle) {
        if (Advertisement.IsReady()) {
            var options = new ShowOptions { resultCallback = handle };
            Advertisement.Show("rewardedVideo", options);
            return true;

        } else {
            return false;
        }
    }

    //Handing ads.
    private void HandleShowResult(ShowResult result) {

        string alert = string.Empty;

        switch (result) {
            case ShowResult.Finished:
                Debug.Log("Video completed. Offer a reward to the player.");

                // The type is checked again because this runs after the ad ends; only the diamond
                // alert grants one diamond, refreshes the money display and plays the reward
                // animation.
                if (this.type == TYPE.BUYDIAMOND) {
                    GlobalVariable.instance.SaveDiamond(1);

                    GameplayManager.instance.RefreshOnlyMoney();

                    panelAnimationTop.FindChild("Diamond").GetComponent<Animator>().Play("Payday");

                    AudioManager.instance.AudioBuy();
                }

                alert = "\"ADS Success!\"\n(Reward added..)";
                DebugManager.instance.Debug(string.Empty + alert);

                break;

            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");

                alert = "\"ADS Skipped\"\n(You didn't get the reward..)";
                DebugManager.instance.Debug(string.Empty + alert);

                AudioManager.instance.AudioNo();

                break;

            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");

                alert = "\"ADS Error\"\n(Check internet connection..)";
                DebugManager.instance.Debug(string.Empty + alert);

                AudioManager.instance.AudioNo();
                
                break;
        }
    }
}
