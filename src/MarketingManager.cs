using UnityEngine;

/// <summary>
/// Marketing bought with money raises the passive income a second; the list works as equipment's.
/// </summary>
public class MarketingManager : EquipmentManager {

	private void Awake () {
		menu = "3";
		pointerStep = 6;
		unit = "/s";
		price = new float[3]{ 20f, 200f, 2000f };
	}

	protected override int[] Level(){
		return globalVariable.marketing;
	}

	protected override float[] Value(){
		return globalVariable.marketingValue;
	}

	protected override void LevelUp(int number){
		globalVariable.LevelUpMarketing (number);
	}
}
