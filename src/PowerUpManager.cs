/*
 * Wires the buy buttons of the power-up list in menu panel "4" and sells a 300-second buff for
 * diamonds. The item number, taken from the last character of the item's name, is both the buff
 * type and the child name. Item 3 costs 2 diamonds and the rest cost 3. During the tutorial only
 * item 3 at pointer 14 can be bought, and that purchase advances the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpManager : MonoBehaviour {

	private GlobalVariable globalVariable;

	private Transform content;
	private Transform firework;

	private void Start () {
		Init ();
	}

	private void Init(){
		globalVariable = this.GetComponent<GlobalVariable> ();

		Transform canvas = this.transform.parent.FindChild ("Canvas");
		Transform panelMenuDetail = canvas.FindChild ("PanelMenuDetail");

		content = panelMenuDetail.FindChild ("4").FindChild ("Scroll View").FindChild ("Viewport").FindChild ("Content");
		firework = canvas.FindChild ("PanelAnimationTop").FindChild ("Firework");

		int count = content.childCount;
		for (int i = 0; i < count; i++) {
			// bPowerUpBuy is declared inside the loop, so each listener captures its own button.
			// Items must be named "1" up to childCount.
			Button bPowerUpBuy = content.FindChild (""+(i + 1)).FindChild ("ButtonBuy").GetComponent<Button> ();
			bPowerUpBuy.onClick.AddListener (() => {
				PowerUpBuyButtonListener (bPowerUpBuy);
			});
		}
	}

	private void PowerUpBuyButtonListener(Button b){
		GameObject g = b.transform.parent.gameObject;

		int number = int.Parse ("" + g.name [g.name.Length - 1]);
		int diamondNeed = 3;
		if (number == 3) {
			diamondNeed = 2;
		}

		print ("Buy power up: " + number);

		GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus ();
		int pointer = TutorialManager.instance.GetPointerNow ();
		// With tutorial focus, every tap is ignored except item 3 at pointer 14.
		if (focus == GameplayManager.FOCUS.TUTORIAL && pointer == 14 && number != 3) {
			return;
		} else if (focus == GameplayManager.FOCUS.TUTORIAL && pointer != 14) {
			return;
		}

		// Example: with 2 diamonds, item 3 (cost 2) succeeds while item 1 (cost 3) plays the
		// refusal sound.
		if (globalVariable.diamondTotal >= diamondNeed) {
			print ("Buy power up success..");

			globalVariable.SpendDiamond(diamondNeed);

			BuffManager.instance.AddBuff ((BuffManager.TYPE)number, 300);

			GetComponent <GameplayManager> ().RefreshOnlyMoney ();

			firework.position = content.FindChild ("" + number).FindChild ("Image").position;
			firework.FindChild ("Text").GetComponent<Text> ().text = "Buff On!";
			firework.GetComponent<Animator> ().Play ("FireworkText");

			AudioManager.instance.AudioBuy ();

			if (focus == GameplayManager.FOCUS.TUTORIAL && pointer == 14) {
				TutorialManager.instance.NextPointer ();
				TutorialManager.instance.Next ();
				TutorialManager.instance.Show ();
			}
		} else {
			print ("Not enought money..");

			AudioManager.instance.AudioNo ();
		}
	}
}
