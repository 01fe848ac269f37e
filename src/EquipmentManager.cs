/*
 * Runs one list of buy rows under PanelMenuDetail. Init, called from Start, finds the list's
 * Content, hooks every row's buy button and writes its texts. A row costs its base price times one
 * more than its level. A purchase spends money, levels the row up, and refreshes this row and
 * GameplayManager's texts. Level, Value and LevelUp are virtual and the list settings are
 * protected, so a subclass can run another list the same way.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Equipment bought with money raises what a concert pays. Each row's price grows with its level.
/// MarketingManager runs the marketing list the same way.
/// </summary>
public class EquipmentManager : MonoBehaviour {

	protected GlobalVariable globalVariable;

	protected string menu = "2";
	/// <summary>
	/// The tutorial pointer step at which this list's first row may be bought; step 1 is
	/// Row(canvas, 2, 1) in Scene's pointer list.
	/// </summary>
	protected int pointerStep = 1;
	protected string unit = "/concert";
	protected float[] price = new float[3]{ 10f, 100f, 1000f };

	private Transform content;
	private Transform firework;

	private void Start () {
		Init ();
	}

	private void Init(){
		globalVariable = this.GetComponent<GlobalVariable> ();

		Transform canvas = this.transform.parent.FindChild ("Canvas");
		Transform panelMenuDetail = canvas.FindChild ("PanelMenuDetail");

		content = panelMenuDetail.FindChild (menu).FindChild ("Scroll View").FindChild ("Viewport").FindChild ("Content");
		firework = canvas.FindChild ("PanelAnimationTop").FindChild ("Firework");

		int count = content.childCount;
		for (int i = 0; i < count; i++) {
			Button bBuy = content.FindChild (""+(i + 1)).FindChild ("ButtonBuy").GetComponent<Button> ();
			// bBuy is declared inside the loop, so each listener keeps its own row's button.
			bBuy.onClick.AddListener (() => {
				BuyButtonListener (bBuy);
			});

			RefreshContent (i + 1);
		}
	}

	protected virtual int[] Level(){
		return globalVariable.equipment;
	}

	protected virtual float[] Value(){
		return globalVariable.equipmentValue;
	}

	protected virtual void LevelUp(int number){
		globalVariable.LevelUpEquipment (number);
	}

	/// <summary>
	/// Row 2 at level 3 costs 100 * (3 + 1) = 400; row 1 at level 0 costs 10, the money a first
	/// game starts with.
	/// </summary>
	private float Price(int number){
		return price [number - 1] * (Level () [number - 1] + 1);
	}

	private void RefreshContent(int number){
		Transform item = content.FindChild ("" + number);

		item.FindChild ("TextLevel").GetComponent<Text> ().text = "Lv. " + Level () [number - 1];
		item.FindChild ("TextPrice").GetComponent<Text> ().text = "Price: " + globalVariable.MoneyToString (Price (number));
		item.FindChild ("ButtonBuy").FindChild ("Text").GetComponent<Text> ().text = "+" + globalVariable.MoneyToString (Value () [number - 1]) + unit;
	}

	private void BuyButtonListener(Button b){
		GameObject g = b.transform.parent.gameObject;
		// The row number comes from the row object's name.
		int number = int.Parse ("" + g.name);

		print ("Buy level up: " + number);

		GameplayManager.FOCUS focus = GameplayManager.instance.GetFocus ();
		int pointer = TutorialManager.instance.GetPointerNow ();
		// During the tutorial only row 1 at this list's pointer step may be bought.
		if (focus == GameplayManager.FOCUS.TUTORIAL && (pointer != pointerStep || number != 1)) {
			return;
		}

		float cost = Price (number);

		// Equal money is enough, so 10 buys row 1 at level 0.
		if (globalVariable.moneyTotal >= cost) {
			globalVariable.SpendMoney (cost);
			// LevelUpEquipment also recomputes moneyConcert, which RefreshValue then shows.
			LevelUp (number);

			RefreshContent (number);
			GameplayManager.instance.RefreshValue ();
			GameplayManager.instance.RefreshOnlyMoney ();

			firework.position = content.FindChild ("" + number).FindChild ("Image").position;
			firework.FindChild ("Text").GetComponent<Text> ().text = "Level Up!";
			firework.GetComponent<Animator> ().Play ("FireworkText");

			AudioManager.instance.AudioBuy ();

			// focus was read before the purchase, so a tutorial purchase moves the tutorial on to
			// its next step.
			if (focus == GameplayManager.FOCUS.TUTORIAL) {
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
