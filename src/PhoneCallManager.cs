/*
 * Runs a repeating sponsor call: while the timer is enabled, the phone icon rings after 60 seconds
 * of quiet and hides again after 15 seconds. Init opens the offer, where three bonus panels hide
 * one reward of type 1 to 3 and zeros elsewhere. The player's single pick decides whether Yes
 * (rewarded video) or only No is offered. Yes and No both finish in ButtonYesNoListener, which
 * closes the panels, restarts the timer and returns focus unless tutorial step 12 is active.
 * Tutorial pointers 11 and 12 force the first panel and the No button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;

public class PhoneCallManager : MonoBehaviour {

	public static PhoneCallManager instance;
	public Sprite[] phoneRewardSprite;

	private Transform panelBlack;
	private Transform panelPhoneCall;
	private Transform panelAlertPhoneCall;

	private Text textContent;

	/// <summary>
	/// One entry per bonus panel. 0 means no reward, and 1 to 3 are a buff type and also an index
	/// into phoneRewardSprite.
	/// </summary>
	private int[] reward;
	/// <summary>
	/// Reward of the picked panel, read by the Yes and No listeners and by the video result
	/// handler.
	/// </summary>
	private int rewardReal;

	/// <summary>
	/// Set on the first pick, so further taps are ignored until the next Init clears it.
	/// </summary>
	private bool isClicked;

	private bool isShown;
	private bool isInit;

	private float time;

	private void Start () {
		instance = this;

		Transform canvas = this.transform.parent.FindChild ("Canvas");

		panelBlack = canvas.FindChild ("PanelBlack");
		panelPhoneCall = canvas.FindChild ("PanelPhoneCall");
		panelAlertPhoneCall = canvas.FindChild ("PanelAlertPhoneCall");

		textContent = panelAlertPhoneCall.FindChild ("TextContent").GetComponent<Text> ();

		// bBonus is declared inside the loop, so each listener captures its own button.
		for (int i = 0; i < 3; i++) {
			Button bBonus = panelAlertPhoneCall.FindChild ("PanelBonus" + (i + 1)).FindChild ("Button").GetComponent<Button> ();
			bBonus.onClick.AddListener (() => {
				ButtonBonusListener (bBonus);
			});
		}
		Button bYes = panelAlertPhoneCall.FindChild("ButtonYes").GetComponent<Button> ();
		bYes.onClick.AddListener (() => {
			ButtonYesListener ();
		});
		Button bNo = panelAlertPhoneCall.FindChild("ButtonNo").GetComponent<Button> ();
		bNo.onClick.AddListener (() => {
			ButtonNoListener ();
		});

		// The call timer starts running only when the "tutorial" pref is already true; otherwise
		// it waits for SetInit.
		if (PlayerPrefsX.GetBool ("tutorial")) {
			isInit = true;
		} else {
			isInit = false;
		}
		isShown = false;

		panelPhoneCall.GetComponent<AnimationController> ().SetActive (false);
	}

	private void Update(){
		// Example: when time reaches 60 with nothing shown, Ring fires and time resets to 0. 15
		// seconds later the icon hides and the 60-second wait begins again.
		if (isInit) {
			time += Time.deltaTime;
			if (!isShown && time >= 60) {
				time = 0;
				isShown = true;
				Ring ();
			} else if (isShown && time >= 15) {
				time = 0;
				isShown = false;
				panelPhoneCall.GetComponent<AnimationController> ().SetActive (false);
			}
		}
	}

	public void SetInit(){
		isInit = true;
		time = 0;
		isShown = false;
	}

	public void Ring(){
		panelPhoneCall.GetComponent<AnimationController> ().SetActive (true);
		Run.After (.5f, () => {
			panelPhoneCall.GetComponent<AnimationController> ().Ring ();
			AudioManager.instance.AudioRing();
		});
	}

	public void Init(){
		StartCoroutine (InitCoroutine ());
	}

	private IEnumerator InitCoroutine(){
		isClicked = false;

		panelBlack.gameObject.SetActive (true);

		textContent.text = "Choose one below..";
		panelAlertPhoneCall.GetComponent<AnimationController> ().SetActive (true);

		for (int i = 0; i < 3; i++) {
			panelAlertPhoneCall.FindChild ("PanelBonus" + (i + 1)).gameObject.SetActive (false);
		}
		panelAlertPhoneCall.FindChild ("ButtonYes").gameObject.SetActive (false);
		panelAlertPhoneCall.FindChild ("ButtonNo").gameObject.SetActive (false);

		yield return new WaitForSeconds (.3f);

		for (int i = 0; i < 3; i++) {
			AnimationController ac = panelAlertPhoneCall.FindChild ("PanelBonus" + (i + 1)).GetComponent<AnimationController>();
			ac.ChangeReset ();
			ac.SetActive (true);
			yield return new WaitForSeconds (.1f);
		}

		// Random.Range with ints excludes the upper bound, so the reward is 1 to 3 and its slot is
		// 0 to 2. The other two slots stay 0.
		int rewardReal = Random.Range (1, 4);
		int rewardIndex = Random.Range (0, 3);

		reward = new int[3];
		reward [rewardIndex] = rewardReal;

		GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus ();
		int pointer = TutorialManager.instance.GetPointerNow ();

		// At tutorial pointer 11 the reward is fixed to type 1 in the first slot, which is the
		// only panel ButtonBonusListener accepts at that step.
		if (focus == GameplayManager.FOCUS.TUTORIAL && pointer == 11) {
			reward = new int[3]{ 1, 0, 0 };
		}

		// The call timer stops while the offer is open. ButtonYesNoListener restarts it.
		isInit = false;
	}

	private void ButtonBonusListener(Button b){
		GameObject g = b.transform.parent.gameObject;

		// The panel number is the last character of the parent's name, so "PanelBonus2" gives 2.
		int number = int.Parse("" + g.name [g.name.Length - 1]);

		GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus ();
		int pointer = TutorialManager.instance.GetPointerNow ();

		if (number != 1 && focus == GameplayManager.FOCUS.TUTORIAL && pointer == 11) {
			return;
		}

		if (!isClicked) {
			isClicked = true;

			print ("Bonus " + number + "..");

			StartCoroutine (BonusCoroutine (number));
		}
	}
	private IEnumerator BonusCoroutine(int number){
		rewardReal = reward [number - 1];

		for (int i = 0; i < 3; i++) {
			// Each panel shows the sprite for its own reward value, so phoneRewardSprite needs
			// entries for 0 through 3.
			panelAlertPhoneCall.FindChild ("PanelBonus" + (i + 1)).GetComponent<AnimationController>().Change(phoneRewardSprite[reward[i]]);
		}
		yield return new WaitForSeconds (1.8f);

		if (rewardReal != 0) {
			textContent.text = "Congratulation!";
		} else {
			textContent.text = "Bad Luck!";
		}
		yield return new WaitForSeconds (.5f);

		for (int i = 0; i < 3; i++) {
			if (number != (i + 1)) {
				panelAlertPhoneCall.FindChild ("PanelBonus" + (i + 1)).GetComponent<AnimationController> ().SetActive (false);
			}
		}

		// On a loss only No shows, placed where Yes sits. On a win No moves to the mirrored x, so
		// Yes at x 120 puts No at -120.
		Vector3 yesLocalPosition = panelAlertPhoneCall.FindChild ("ButtonYes").localPosition;
		panelAlertPhoneCall.FindChild ("ButtonNo").localPosition = yesLocalPosition;

		if (rewardReal != 0) {
			panelAlertPhoneCall.FindChild ("ButtonYes").GetComponent<AnimationController> ().SetActive (true);
			panelAlertPhoneCall.FindChild ("ButtonNo").localPosition = new Vector3 (yesLocalPosition.x * -1.0f, yesLocalPosition.y, yesLocalPosition.z);
		} else {
			AudioManager.instance.AudioUnlucky ();
		}
		panelAlertPhoneCall.FindChild ("ButtonNo").GetComponent<AnimationController> ().SetActive (true);

		GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus ();
		int pointer = TutorialManager.instance.GetPointerNow ();

		if (focus == GameplayManager.FOCUS.TUTORIAL && pointer == 11) {
			TutorialManager.instance.NextPointer ();
			TutorialManager.instance.Next ();
			TutorialManager.instance.Show ();
		}
	}

	private void ButtonYesListener(){
		GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus ();
		int pointer = TutorialManager.instance.GetPointerNow ();

		// At tutorial pointer 12, Yes is ignored so the player must take No.
		if (focus == GameplayManager.FOCUS.TUTORIAL && pointer == 12) {
			return;
		}

		// When a video starts, the buff comes later from HandleShowResult. When no video is ready,
		// the 120-second buff is granted at once. Either way the dialog closes right away.
		if (!ShowRewardVideo (HandleShowResult)) {
			BuffManager.instance.AddBuff ((BuffManager.TYPE)rewardReal, 120);

			string s = "\"Reach daily ADS\"\n(You just get normal reward..)";
			DebugManager.instance.Debug (""+s);
		}
		ButtonYesNoListener ();
	}

	private void ButtonNoListener(){
		// A losing pick gets an interstitial instead of a buff.
		if (rewardReal != 0) {
			BuffManager.instance.AddBuff ((BuffManager.TYPE)rewardReal, 120);
		} else {
			AdmobExec.instance.ShowIntersitial (true);
		}
		ButtonYesNoListener ();
	}

	private void ButtonYesNoListener(){
		time = 0;
		isShown = false;

		panelPhoneCall.GetComponent<AnimationController> ().SetActive (false);

		panelBlack.gameObject.SetActive (false);
		panelAlertPhoneCall.GetComponent<AnimationController> ().SetActive (false);

		isInit = true;

		AudioManager.instance.AudioButton ();

		GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus ();
		int pointer = TutorialManager.instance.GetPointerNow ();

		// At pointer 12 the tutorial advances and keeps focus; otherwise focus returns to
		// gameplay.
		if (focus == GameplayManager.FOCUS.TUTORIAL && pointer == 12) {
			TutorialManager.instance.NextPointer ();
			TutorialManager.instance.Next ();
			TutorialManager.instance.Show ();
		} else {
			GameplayManager.instance.Focus (GameplayManager.FOCUS.GAMEPLAY);
		}
	}

	private bool ShowRewardVideo(System.Action<ShowResult> handle){
		if (Advertisement.IsReady ()) {
			ShowOptions o = new ShowOptions ();
			o.resultCallback = handle;
			Advertisement.Show ("rewardedVideo", o);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Yes is offered only when rewardReal is non-zero, so these casts name a real buff type. A
	/// finished video doubles the duration to 240 seconds, while a skipped or failed one gives the
	/// normal 120.
	/// </summary>
	private void HandleShowResult(ShowResult result){
		string s = "";
		switch (result) {
			case ShowResult.Finished:
			Debug.Log ("Video completed. Offer a reward to the player.");

			if (rewardReal != 0) {
				BuffManager.instance.AddBuff ((BuffManager.TYPE)rewardReal, 240);
			}
			s = "\"ADS Success!\"\n(Reward added..)";
			DebugManager.instance.Debug ("" + s);
			AudioManager.instance.AudioBuy ();
			break;
			case ShowResult.Skipped:
			Debug.LogWarning ("Video was skipped.");

			BuffManager.instance.AddBuff ((BuffManager.TYPE)rewardReal, 120);

			s = "\"ADS Skipped\"\n(You just get normal reward..)";
			DebugManager.instance.Debug (""+s);
			AudioManager.instance.AudioNo ();
			break;
			case ShowResult.Failed:
			Debug.LogError ("Video failed to show.");
			
			BuffManager.instance.AddBuff ((BuffManager.TYPE)rewardReal, 120);

			s = "\"ADS Error\"\n(You just get normal reward..)";
			DebugManager.instance.Debug (""+s);
			AudioManager.instance.AudioNo ();
			break;
		}
	}
}
