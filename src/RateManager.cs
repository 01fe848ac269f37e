/*
 * Shows the rating dialog, where stars named "1" to "5" set the rating, tint themselves and reveal
 * the OK button. OK opens the store page for ratings of 3 or more, stores the rate flag, calls
 * SaveDiamond with 3, refreshes the money display and returns focus to gameplay. Init, called by
 * MenuManager, opens the dialog with OK hidden, so a star must be tapped before OK can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateManager : MonoBehaviour {

	public static RateManager instance;

	private Transform panelBlack;
	private Transform panelAnimationTop;
	private Transform panelRate;

	private Transform star;
	private Transform buttonOk;

	private Text textRate;

	private int starNumber;

	private string[] rateString = new string[5]{ "BAD!", "NOT BAD!", "GOOD!", "VERY GOOD!", "EXCELENT!" };

	/// <summary>
	/// Set in Awake, so instance is ready before any component's Start runs.
	/// </summary>
	public void Awake () {
		instance = this;
	}

	public void Start () {
		Transform canvas = this.transform.parent.FindChild ("Canvas");

		panelBlack = canvas.FindChild ("PanelBlack");
		panelAnimationTop = canvas.FindChild ("PanelAnimationTop");
		panelRate = canvas.FindChild ("PanelRate");

		star = panelRate.FindChild ("Star");
		buttonOk = panelRate.FindChild ("ButtonOk");

		textRate = panelRate.FindChild ("TextRate").GetComponent<Text> ();

		textRate.text = "";

		Button bOk = buttonOk.GetComponent<Button> ();
		bOk.onClick.AddListener (() => {
			ButtonOkListener ();
		});

		for (int i = 0; i < 5; i++) {
			star.FindChild ("" + (i + 1)).FindChild ("Star").GetComponent<Image> ().color = new Color (.5f, .5f, .5f, 1f);
			Button bStar = star.FindChild ("" + (i + 1)).GetComponent<Button> ();
			bStar.onClick.AddListener (() => {
				ButtonStarListener (bStar.transform);
			});
		}
	}

	public void Init(){
		GameplayManager.instance.Focus (GameplayManager.FOCUS.ALERT);
		panelBlack.gameObject.SetActive (true);
		panelRate.GetComponent<AnimationController> ().SetActive (true);
		buttonOk.gameObject.SetActive (false);
	}

	public void ButtonStarListener(Transform t){
		AudioManager.instance.AudioButton ();

		// The star's own name gives the rating. Tapping "4" shows "VERY GOOD!", tints stars 1 to 4
		// white and leaves star 5 gray.
		starNumber = int.Parse ("" + t.gameObject.name);
		textRate.text = "" + rateString [starNumber - 1];

		for (int i = 0; i < 5; i++) {
			if (i + 1 <= starNumber) {
				star.FindChild ("" + (i + 1)).FindChild ("Star").GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			} else {
				star.FindChild ("" + (i + 1)).FindChild ("Star").GetComponent<Image> ().color = new Color (.5f, .5f, .5f, 1f);
			}
		}

		// The OK show animation is triggered only when the button is not yet visible.
		if (!buttonOk.gameObject.activeInHierarchy) {
			buttonOk.GetComponent<AnimationController> ().SetActive (true);
		}
	}
	public void ButtonOkListener(){
		if (starNumber >= 3) {
			Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
		}

		// The flag is written and then read back, so GlobalVariable holds the saved value.
		PlayerPrefsX.SetBool ("rate", true);
		GlobalVariable.instance.isRate = PlayerPrefsX.GetBool ("rate");

		GlobalVariable.instance.SaveDiamond (3f);

		GameplayManager.instance.RefreshOnlyMoney ();
		panelAnimationTop.FindChild ("Diamond").GetComponent<Animator> ().Play ("Payday");

		AudioManager.instance.AudioBuy ();

		panelBlack.gameObject.SetActive (false);
		panelRate.GetComponent<AnimationController> ().SetActive (false);

		GameplayManager.instance.Focus (GameplayManager.FOCUS.GAMEPLAY);
	}
}
