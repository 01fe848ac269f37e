using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's numbers with their local save. Costume numbers start at 1; an owned costume's entry is
/// 1. Every change is saved at once.
/// </summary>
public class GlobalVariable : MonoBehaviour {
    public static GlobalVariable instance;

    public float moneyTotal; //Money.
    public float diamondTotal; //Diamond.
    public float shareTotal; //Share.

    public int[] costume = new int[5]; //Owned costumes.
    public int equippedCostume; //Costume worn.

    public int[] equipment = new int[3]; //Equipment levels.
    public int[] marketing = new int[3]; //Marketing levels.

    // What one level of each equipment adds to a concert, and each marketing to the income a second.
    public float[] equipmentValue = { 10f, 50f, 250f };
    public float[] marketingValue = { 1f, 5f, 25f };

    public float moneyConcert; //What a finished concert pays.
    public float moneyIncrement; //Passive income a second.

    public bool isRate; //Flag rated.
    public bool isTutorialDone; //Flag tutorial done.

    private string dailyGiftDay; //Day of the last daily gift.

    private string[] moneyUnit = { "K", "M", "B", "T" };

    void Awake() {
        instance = this;
        Load();
    }

    private void Load() {
        // A first game can buy the first equipment and has 2 diamonds for the tutorial's power-up.
        moneyTotal = PlayerPrefs.GetFloat("money", 10f);
        diamondTotal = PlayerPrefs.GetFloat("diamond", 2f);
        shareTotal = PlayerPrefs.GetFloat("share", 0f);

        for (int i = 0; i < costume.Length; i++) {
            costume[i] = PlayerPrefs.GetInt("costume" + (i + 1), i == 0 ? 1 : 0);
        }
        equippedCostume = PlayerPrefs.GetInt("equippedCostume", 1);

        for (int i = 0; i < 3; i++) {
            equipment[i] = PlayerPrefs.GetInt("equipment" + (i + 1), 0);
            marketing[i] = PlayerPrefs.GetInt("marketing" + (i + 1), 0);
        }

        isRate = PlayerPrefsX.GetBool("rate");
        isTutorialDone = PlayerPrefsX.GetBool("tutorial");
        dailyGiftDay = PlayerPrefs.GetString("dailyGift", string.Empty);

        RefreshIncome();
    }

    private void RefreshIncome() {
        moneyConcert = 10f;
        moneyIncrement = 0f;

        for (int i = 0; i < 3; i++) {
            moneyConcert += equipment[i] * equipmentValue[i];
            moneyIncrement += marketing[i] * marketingValue[i];
        }
    }

    public void SaveMoney(float value) {
        moneyTotal += value;
        PlayerPrefs.SetFloat("money", moneyTotal);
    }

    public void SpendMoney(float value) {
        SaveMoney(-value);
    }

    public void SaveDiamond(float value) {
        diamondTotal += value;
        PlayerPrefs.SetFloat("diamond", diamondTotal);
    }

    public void SpendDiamond(float value) {
        SaveDiamond(-value);
    }

    public void BuyCostume(int number) {
        costume[number - 1] = 1;
        PlayerPrefs.SetInt("costume" + number, 1);
    }

    public void EquipCostume(int number) {
        equippedCostume = number;
        PlayerPrefs.SetInt("equippedCostume", number);
    }

    public void LevelUpEquipment(int number) {
        equipment[number - 1]++;
        PlayerPrefs.SetInt("equipment" + number, equipment[number - 1]);
        RefreshIncome();
    }

    public void LevelUpMarketing(int number) {
        marketing[number - 1]++;
        PlayerPrefs.SetInt("marketing" + number, marketing[number - 1]);
        RefreshIncome();
    }

    public bool IsDailyGiftClaimed() {
        return dailyGiftDay == Today();
    }

    /// <summary>
    /// One concert payout plus 60 seconds of income, and a diamond. Marks today as claimed.
    /// </summary>
    public void ClaimDailyGift() {
        SaveMoney(moneyConcert * 1 + moneyIncrement * 60);
        SaveDiamond(1);

        dailyGiftDay = Today();
        PlayerPrefs.SetString("dailyGift", dailyGiftDay);
    }

    private string Today() {
        return System.DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Whole coins below 1,000, then one decimal with K, M, B or T, for example 1500 gives "1.5K".
    /// </summary>
    public string MoneyToString(float money) {
        if (money < 1000f) {
            return string.Empty + (long) money;
        }

        double value = money;
        int unit = -1;
        while (value >= 1000 && unit < moneyUnit.Length - 1) {
            value /= 1000;
            unit++;
        }

        return (System.Math.Floor(value * 10) / 10).ToString("0.0", CultureInfo.InvariantCulture) + moneyUnit[unit];
    }

}
