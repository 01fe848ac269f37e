/*
 * Runs the wardrobe shop: each numbered item in the wardrobe list can be bought if the player
 * holds enough of the kind set for it, then equipped onto the character's body-part sprites. Item
 * names are the numbers 1 to n, and a number maps to index number-1 in price, buyMethod, the saved
 * costume flags and every sprite array. Init wires a buy button for each item and draws the list
 * and the character. The buy listener either equips an owned costume or buys one, then refreshes
 * the list and plays feedback.
 */
using UnityEngine;
using UnityEngine.UI;

public class CostumeManager : MonoBehaviour {
    public static CostumeManager instance;

    public Sprite[] head; //Head costume.
    public Sprite[] body; //Body costune.
    public Sprite[] upperHandLeft; //Upper hand left.
    public Sprite[] lowerHandLeft; //Lower hand left.
    public Sprite[] upperHandRight; //Upper hand right.
    public Sprite[] lowerhandRight; //Lower hand right.
    public Sprite[] upperLegleft; //Upper leg left.
    public Sprite[] lowerLegLeft; //Lower leg left.
    public Sprite[] upperLegRight; //Upper leg right.
    public Sprite[] lowerLegRight; //Lower leg right.

    /// <summary>
    /// Indexed by item number minus one, as is buyMethod; both need an entry for every wardrobe
    /// item.
    /// </summary>
    private int[] price = { 5, 5, 5, 5, 5 }; //Price each of costume.

    //Method buy of catalog.
    private enum METHOD {
        GOLD = 1,
        GEM = 2,
        FBSHARE = 3
    }

    private METHOD[] buyMethod = { METHOD.GEM, METHOD.GEM, METHOD.GEM, METHOD.GEM, METHOD.GEM }; //Method buying costune.

    private GlobalVariable globalVariable; //Centre of game variable with save and load system (local).

    private Transform content; //Content in panel wardrobe.
    private Transform firework; //Firework.

    //Game object costume.
    private SpriteRenderer costumeBody;
    private SpriteRenderer costumeUpperHandLeft;
    private SpriteRenderer costumeLowerHandLeft;
    private SpriteRenderer costumeUpperHandRight;
    private SpriteRenderer costumeLowerhandRight;
    private SpriteRenderer costumeUpperLegleft;
    private SpriteRenderer costumeLowerLegLeft;
    private SpriteRenderer costumeUpperLegRight;
    private SpriteRenderer costumeLowerLegRight;

    // Use this for initialization
    void Awake() {
        instance = this;
    }

    void Start() {
        Init();
    }

    //Init game.
    private void Init() {
        globalVariable = GetComponent<GlobalVariable>();

        Transform canvas = transform.parent.FindChild("Canvas");
        Transform panelMenuDetail = canvas.FindChild("PanelMenuDetail");
        Transform character = transform.parent.FindChild("Gameplay").FindChild("Character").FindChild("Sprite");

        content = panelMenuDetail.FindChild("5").FindChild("Scroll View").FindChild("Viewport").FindChild("Content");
        firework = canvas.FindChild("PanelAnimationTop").FindChild("Firework");

        // Each child of content must be named by its position, 1 to childCount, because FindChild
        // looks items up by that name.
        int length = content.childCount;
        for (int i = 0; i < length; i++) {
            Button bCostumeBuy = content.FindChild((i + 1) + "").FindChild("ButtonBuy").GetComponent<Button>();
            // bCostumeBuy is declared inside the loop, so each lambda captures its own button.
            bCostumeBuy.onClick.AddListener(() => { CostumeBuyButtonListener(bCostumeBuy); });

            RefreshContent(i + 1);
        }

        costumeBody = character.FindChild("Body").FindChild("Costume").GetComponent<SpriteRenderer>();

        costumeUpperHandLeft = character.FindChild("LeftHand").FindChild("Costume").GetComponent<SpriteRenderer>();
        costumeLowerHandLeft = character.FindChild("LeftHand").FindChild("Lower").FindChild("Costume").GetComponent<SpriteRenderer>();
        costumeUpperHandRight = character.FindChild("RightHand").FindChild("Costume").GetComponent<SpriteRenderer>();
        costumeLowerhandRight = character.FindChild("RightHand").FindChild("Lower").FindChild("Costume").GetComponent<SpriteRenderer>();

        costumeUpperLegleft = character.FindChild("LeftLeg").FindChild("Costume").GetComponent<SpriteRenderer>();
        costumeLowerLegLeft = character.FindChild("LeftLeg").FindChild("Lower").FindChild("Costume").GetComponent<SpriteRenderer>();
        costumeUpperLegRight = character.FindChild("RightLeg").FindChild("Costume").GetComponent<SpriteRenderer>();
        costumeLowerLegRight = character.FindChild("RightLeg").FindChild("Lower").FindChild("Costume").GetComponent<SpriteRenderer>();

        // Runs after the sprite renderers are found, since it writes their sprites.
        RefreshContentCharacter();
    }

    //Refresh content display.
    private void RefreshContent(int number) {

        //Get panel content.
        Transform contentItem = content.FindChild(number + "");

        bool buyFlag = false;

        // A saved flag of 1 marks the costume as owned; any other value counts as not owned.
        if(globalVariable.costume[number - 1] == 1) {
            buyFlag = true;
        }

        if (buyFlag) {
            contentItem.FindChild("TextPrice").GetComponent<Text>().text = string.Empty;
            contentItem.FindChild("ButtonBuy").FindChild("Text").GetComponent<Text>().text = "Equip";

        } else {
            contentItem.FindChild("TextPrice").GetComponent<Text>().text = "Price: " + price[number - 1];
            contentItem.FindChild("ButtonBuy").FindChild("Text").GetComponent<Text>().text = "Buy";

        }

        contentItem.FindChild("ImageUnused").gameObject.SetActive(!buyFlag);
        // The equipped item hides its button, so it cannot be equipped again; every other item
        // shows Buy or Equip.
        contentItem.FindChild("ButtonBuy").gameObject.SetActive(number != globalVariable.equippedCostume);
    }

    //Refresh content character.
    private void RefreshContentCharacter() {
        // equippedCostume is a 1-based item number, so item 1 uses index 0 of each sprite array.
        int costumeEquiptment = globalVariable.equippedCostume;

        costumeBody.sprite = body[costumeEquiptment-1];

        costumeUpperHandLeft.sprite = upperHandLeft[costumeEquiptment - 1];
        costumeLowerHandLeft.sprite = lowerHandLeft[costumeEquiptment - 1];
        costumeUpperHandRight.sprite = upperHandRight[costumeEquiptment - 1];
        costumeLowerhandRight.sprite = lowerhandRight[costumeEquiptment - 1];

        costumeUpperLegleft.sprite = upperLegleft[costumeEquiptment - 1];
        costumeLowerLegLeft.sprite = lowerLegLeft[costumeEquiptment - 1];
        costumeUpperLegRight.sprite = upperLegRight[costumeEquiptment - 1];
        costumeLowerLegRight.sprite = lowerLegRight[costumeEquiptment - 1];
    }

    //Button buy listener.
    private void CostumeBuyButtonListener(Button b) {
        GameObject o = b.transform.parent.gameObject;
        // The item number comes from the name of the button's parent; a non-numeric name makes
        // int.Parse throw.
        int number = int.Parse("" + o.name);

        print("Buy costume: " + number);

        //If already buy costume, then equip costume.
        if (globalVariable.costume[number - 1] == 1) {
            globalVariable.EquipCostume(number);

            int length = content.childCount;
            // All items are refreshed because equipping changes which button is hidden: the old
            // item's button reappears and the new one's hides.
            for (int i = 0; i < length; i++) {
                RefreshContent(i + 1);
            }

            RefreshContentCharacter();

        } else {
            // Only the balance named in buyMethod is checked; with a price of 5 and GEM, 5
            // diamonds are enough and 4 are not. The FBSHARE branch checks shareTotal and spends
            // nothing.
            bool buyFlag = false;

            //Check if money is enough.
            if(buyMethod[number - 1] == METHOD.GOLD && globalVariable.moneyTotal >= price[number - 1]) {
                buyFlag = true;
                globalVariable.SpendMoney(price[number - 1]);

            } else if (buyMethod[number - 1] == METHOD.GEM && globalVariable.diamondTotal >= price[number - 1]) {
                buyFlag = true;
                globalVariable.SpendDiamond(price[number - 1]);

            } else if (buyMethod[number - 1] == METHOD.FBSHARE && globalVariable.shareTotal >= price[number - 1]) {
                buyFlag = true;

            }

            if (buyFlag) {

                // Buying records ownership but does not equip; the refresh below then shows Equip
                // for this item.
                globalVariable.BuyCostume(number);

                GameplayManager.instance.RefreshValue();
                GameplayManager.instance.RefreshOnlyMoney();

                RefreshContent(number);

                // Moves the firework onto the bought item's image before playing it.
                firework.position = content.FindChild(number + "").FindChild("Image").position;

                firework.FindChild("Text").GetComponent<Text>().text = "Level Up!";
                firework.GetComponent<Animator>().Play("FireworkText");

                AudioManager.instance.AudioBuy();

            } else {
                print("Not enought money..");
                AudioManager.instance.AudioNo();
            }
        }

    }

}
