/*
 * Keeps which menu detail panel is open, 0 for none and 1 to 5 for the five menu buttons, and
 * accepts a button only when gameplay focus and the tutorial pointer allow it. An accepted click
 * moves focus between GAMEPLAY and MENUDETAIL, redraws the panels through RefreshMenuDetail and
 * may advance the tutorial. A rate dialog requested through IsRate waits until the menu next
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {

	public static MenuManager instance;

	private GameplayManager gameplayManager;

	private Transform panelBlack;
	private Transform panelMenuDetail;

	/// <summary>
	/// Index of the open panel, which is also the name of the child panel that is shown.
	/// </summary>
	private int menu;
	private bool isRate;

	private void Start(){
		instance = this;

		Init ();
	}

	private void Init(){
		gameplayManager = GameplayManager.instance;

		Transform canvas = this.transform.parent.FindChild ("Canvas");

		panelBlack = canvas.FindChild ("PanelBlack");
		panelMenuDetail = canvas.FindChild ("PanelMenuDetail");

		Button bClose = panelMenuDetail.FindChild ("ButtonClose").GetComponent<Button> ();
		bClose.onClick.AddListener (() => {
			MenuButtonListener(0);
		});

		Button bFansMail = canvas.FindChild ("PanelMenu").FindChild("ButtonFansMail").GetComponent<Button> ();
		bFansMail.onClick.AddListener (() => {
			MenuButtonListener(1);
		});
		Button bEquipment = canvas.FindChild ("PanelMenu").FindChild("ButtonEquipment").GetComponent<Button> ();
		bEquipment.onClick.AddListener (() => {
			MenuButtonListener(2);
		});
		Button bMarketing = canvas.FindChild ("PanelMenu").FindChild("ButtonMarketing").GetComponent<Button> ();
		bMarketing.onClick.AddListener (() => {
			MenuButtonListener(3);
		});
		Button bPowerUp = canvas.FindChild ("PanelMenu").FindChild("ButtonPowerUp").GetComponent<Button> ();
		bPowerUp.onClick.AddListener (() => {
			MenuButtonListener(4);
		});
		Button bWardrobe = canvas.FindChild ("PanelMenu").FindChild("ButtonWardrobe").GetComponent<Button> ();
		bWardrobe.onClick.AddListener (() => {
			MenuButtonListener(5);
		});
	}

	private void MenuButtonListener(int menu){
		GameplayManager.FOCUS focus = gameplayManager.GetFocus ();
		int pointer = TutorialManager.instance.GetPointerNow ();

		// Clicking the menu that is already open does nothing, so the focus, sound and ad calls
		// below don't repeat.
		if (this.menu == menu) {
			return;
		}

		// A click is accepted when opening from plain gameplay, when switching or closing while a
		// detail panel has focus, or at the exact tutorial steps that expect this button. For
		// example, pointer 0 with focus TUTORIAL lets only Equipment (2) through.
		if ((
			(this.menu == 0) && (focus == GameplayManager.FOCUS.GAMEPLAY)
			)
			||
			(
			(this.menu != 0) && (focus == GameplayManager.FOCUS.MENUDETAIL)
			)
			||
			(
			(menu == 0) && (focus == GameplayManager.FOCUS.TUTORIAL) && (pointer == 2 || pointer == 7 || pointer == 15)
			)
			||
			(
			(menu == 2) && (focus == GameplayManager.FOCUS.TUTORIAL) && (pointer == 0)
			)
			||
			(
			(menu == 3) && (focus == GameplayManager.FOCUS.TUTORIAL) && (pointer == 5)
			)
			||
			(
			(menu == 4) && (focus == GameplayManager.FOCUS.TUTORIAL) && (pointer == 13)
			)
		) {
			print ("Menu Button Clicked..");

			this.menu = menu;

			if (this.menu == 0) {
				gameplayManager.Focus (GameplayManager.FOCUS.GAMEPLAY);
			} else {
				gameplayManager.Focus (GameplayManager.FOCUS.MENUDETAIL);
			}
			RefreshMenuDetail ();

			AudioManager.instance.AudioButton ();

			if (GlobalVariable.instance.isTutorialDone) {
				AdmobExec.instance.ShowIntersitial(false);
			}

			// focus was read before Focus was called above, so this still sees TUTORIAL for a
			// click made during the tutorial. && binds tighter than ||, so each line is one
			// complete case.
			if (
				(menu == 0) && (focus == GameplayManager.FOCUS.TUTORIAL) && (pointer == 2 || pointer == 7 || pointer == 15)
				||
				(menu == 2) && (focus == GameplayManager.FOCUS.TUTORIAL) && (pointer == 0)
				||
				(menu == 3) && (focus == GameplayManager.FOCUS.TUTORIAL) && (pointer == 5)
				||
				(menu == 4) && (focus == GameplayManager.FOCUS.TUTORIAL) && (pointer == 13)
			) {
				TutorialManager.instance.NextPointer ();
				TutorialManager.instance.Next ();
				TutorialManager.instance.Show ();
			}

			// The rate dialog opens only on a closing click. The flag is cleared first, so it
			// opens once per IsRate(true).
			if (this.menu == 0 && isRate) {
				isRate = false;
				RateManager.instance.Init ();
			}
		}
	}

	private void RefreshMenuDetail(){
		bool panelStat = true;
		if (this.menu == 0) {
			panelStat = false;
		}

		panelBlack.gameObject.SetActive (panelStat);
		panelMenuDetail.GetComponent<AnimationController> ().SetActive (panelStat);

		// The detail panel's children are named "1" to "5". All are hidden, then the one named
		// after menu is shown, so menu 3 leaves only child "3" visible.
		if (panelStat) {
			for (int i = 0; i < 5; i++) {
				panelMenuDetail.FindChild ("" + (i + 1)).gameObject.SetActive (false);
			}
			panelMenuDetail.FindChild ("" + (this.menu)).gameObject.SetActive (true);
		}
	}

	public int GetMenu(){
		return this.menu;
	}

	public void IsRate(bool b){
		this.isRate = b;
	}
}
