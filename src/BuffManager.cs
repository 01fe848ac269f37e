/*
 * Tracks three timed buffs, counts each one down once per second and shows the active ones as
 * icons with their remaining time. Buffs are indexed by their TYPE value minus one. AddBuff stacks
 * time onto a buff, and GetBuffValue turns the remaining time into a multiplier that steps down
 * every 300 seconds. RefreshIcon rebuilds the icon row whenever a buff starts, expires or changes
 * multiplier, then asks GameplayManager to recompute its values.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffManager : MonoBehaviour {
    public static BuffManager instance;

    public Sprite[] buffSprite; //Buff sprite.

    private float time; //Real time.

    private Transform panelBuff; //Panel buff.

    private bool[] buff = new bool[3]; //Buff flag.
    private int[] buffTime = new int[3]; //Buff time.

    //Buff type.
    public enum TYPE {
        INCOME = 1,
        CONCERT = 2,
        GODHAND = 3
    }

    // Use this for initialization
    void Awake() {
        instance = this;
    }

    void Start() {
        Init();
    }

    private void Init() {
        Transform canvas = transform.parent.FindChild("Canvas");
        panelBuff = canvas.FindChild("PanelBuff");

        RefreshIcon();
    }

    // Update is called once per frame
    void Update() {
        time += Time.deltaTime;

        if(time >= 1f) {
            // Subtracting one instead of resetting keeps the leftover fraction, so uneven frame
            // lengths do not stretch the one-second ticks; for example, 1.02 becomes 0.02.
            time--;

            for (int i = 0; i < 3; i++) {
                if (buff[i]) {
                    buffTime[i]--;

                    //Refresh the icons when the multiplier steps down, every 300 seconds.
                    if (buffTime[i] % 300 == 299) {
                        RefreshIcon();
                    }

                    if(buffTime[i] <= 0) {
                        buff[i] = false;
                        RefreshIcon();
                    }
                }
            }

            // Active buffs fill the button slots in order, so j is the slot and i the buff; with
            // only buffs 0 and 2 active, buff 2 shows in ButtonBuff2. A value of 125 seconds shows
            // as -2:05.
            int j = 0;
            for (int i = 0; i < 3; i++) {
                if (buff[i]) {
                    Transform buffButton = panelBuff.FindChild("ButtonBuff" + (j + 1));
                    Transform textTime = buffButton.FindChild("TextTime");

                    int minute = buffTime[i] / 60;
                    int second = buffTime[i] % 60;

                    if (second >= 10) {
                        textTime.GetComponent<Text>().text = "-" + minute + ":" + second;

                    } else {
                        textTime.GetComponent<Text>().text = "-" + minute + ":0" + second;
                    }

                    j++;
                }
            }

        }
    }

    private void RefreshIcon() {

        panelBuff.gameObject.SetActive(false);

        for (int i = 0; i < 3; i++) {
            panelBuff.FindChild("ButtonBuff" + (i + 1)).gameObject.SetActive(false);
        }

        int j = 0;

        for (int i = 0; i < 3; i++) {
            if (buff[i]) {
                panelBuff.gameObject.SetActive(true);

                Transform buffButton = panelBuff.FindChild("ButtonBuff" + (j + 1));
                buffButton.GetComponent<Image>().sprite = buffSprite[i];
                buffButton.gameObject.SetActive(true);

                if(i != 2) {
                    Transform textMultiplier = buffButton.FindChild("Text");
                    // Two for each started block of 300 seconds left: 650 s gives (2+1)*2 = x6,
                    // and 299 s gives x2.
                    int multiplier = ((buffTime[i] / 300) + 1) * 2;

                    textMultiplier.gameObject.SetActive(true);
                    textMultiplier.GetComponent<Text>().text = "x" + multiplier;

                } else {
                    buffButton.FindChild("Text").gameObject.SetActive(false);
                }

                j++;

            } else {
                // While the third buff is inactive, every refresh calls PointerUpListener on
                // GameplayManager.
                if (i == 2) {
                    GameplayManager.instance.PointerUpListener();
                }
            }
        }

        GameplayManager.instance.RefreshValue();
        GameplayManager.instance.RefreshOnlyMoney();
    }

    public void AddBuff(TYPE type, int value) {
        GameplayManager.FOCUS currentFocus = GameplayManager.instance.GetFocus();

        int index = (int) type - 1;

        // The hold visual starts only when this buff was not already running and the focus is not
        // the tutorial.
        if (type == TYPE.GODHAND && !buff[index] && currentFocus != GameplayManager.FOCUS.TUTORIAL) {
            GameplayManager.instance.HoldVisualize(true);
        }

        buff[index] = true;
        // Time adds to any time left, so adding 300 s with 100 s remaining gives 400 s.
        buffTime[index] += value;

        RefreshIcon();
        GameplayManager.instance.RefreshValue();
        GameplayManager.instance.RefreshOnlyMoney();
    }

    public int GetBuffValue(TYPE type) {
        int index = (int) type;

        //God hand gives 1 while active, else 0.
        if (type == TYPE.GODHAND) {
            if (buff[index-1]) {
                return 1;

            } else {
                return 0;
            }
        }

        int multiplier = ((buffTime[index-1] / 300) + 1) * 2;

        if (buff[index-1]) {
            return multiplier;

        } else {
            return 1;
        }

    }

}
