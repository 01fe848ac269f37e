/*
 * Offers a daily gift behind a rewarded ad. Init shows an alert with a money figure, the yes
 * button starts the ad, and the ad's result callback claims the gift through GlobalVariable. The
 * alert closes as soon as yes or no is pressed, before any ad result arrives. A finished ad also
 * hides the daily gift panel and plays the coin and diamond animations; a skipped or failed ad
 * only shows a message and the failure sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class DailyGiftManager : MonoBehaviour {
    public static DailyGiftManager instance;

    private Transform panelBlack; //Panel black.
    private Transform panelDailyGift; //Panel daily gift.
    private Transform panelAlertDailyGift; //Panel alert daily gift.
    private Transform panelAnimationTop; //Panel animation top.
    private Text textMoney; //Text money.

    // Use this for initialization
    void Start() {
        // The static reference is set in Start, so callers reach it only after this Start has run.
        instance = this;

        Transform canvas = transform.parent.FindChild("Canvas");

        panelBlack = canvas.FindChild("PanelBlack");
        panelDailyGift = canvas.FindChild("PanelDailyGift");
        panelAlertDailyGift = canvas.FindChild("PanelAlertDailyGift");
        panelAnimationTop = canvas.FindChild("PanelAnimationTop");
        textMoney = panelAlertDailyGift.FindChild("TextMoney").GetComponent<Text>();

        Button buttonYes = panelAlertDailyGift.FindChild("ButtonYes").GetComponent<Button>();
        buttonYes.onClick.AddListener(() => { ButtonYesListener(); });

        Button buttonNo = panelAlertDailyGift.FindChild("ButtonNo").GetComponent<Button>();
        buttonNo.onClick.AddListener(() => { ButtonNoListener(); });

    }

    public void Init() {
        // The figure shown is one concert payout plus sixty increments; for example, moneyConcert
        // 100 and moneyIncrement 2 show 220.
        float money = GlobalVariable.instance.moneyConcert * 1 + GlobalVariable.instance.moneyIncrement * 60;
        textMoney.text = string.Empty + GlobalVariable.instance.MoneyToString(money);

        panelBlack.gameObject.SetActive(true);
        panelAlertDailyGift.GetComponent<AnimationController>().SetActive(true);
    }

    private void ButtonYesListener() {
        // If no ad is ready, no callback comes, so nothing is claimed and the alert just closes.
        ShowRewardVideo(HandleShowResult);

        ButtonNoListener();
    }

    private void ButtonNoListener() {
        GameplayManager.instance.Focus(GameplayManager.FOCUS.GAMEPLAY);

        panelBlack.gameObject.SetActive(false);
        panelAlertDailyGift.GetComponent<AnimationController>().SetActive(false);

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

                // The gift is claimed with no amount passed in; the figure computed in Init is
                // only shown as text.
                GlobalVariable.instance.ClaimDailyGift();

                panelAnimationTop.FindChild("Coin").GetComponent<Animator>().Play("Payday");
                panelAnimationTop.FindChild("Diamond").GetComponent<Animator>().Play("Payday");

                // The daily gift panel is hidden only after a finished ad, so a skipped or failed
                // ad leaves it open.
                panelDailyGift.GetComponent<AnimationController>().SetActive(false);

                alert = "\"ADS Success!\"\n(Reward added..)";
                DebugManager.instance.Debug(string.Empty + alert);

                AudioManager.instance.AudioBuy();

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
