/*
 * Builds the object tree under a root named Game and hands it back to Host. The engine is loaded
 * and the prefs file opened before any manager component is added, since GlobalVariable reads
 * PlayerPrefs in its Awake. Node creates each path on demand and returns the existing object for a
 * path seen before, so BuildCanvas, Row and the tutorial pointer list all resolve to the same
 * objects. The names and nesting must match what the managers look up with FindChild, such as
 * Canvas found as a sibling of Manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene as Unity would load it: the object tree with its components and
/// inspector values. Art and sound are blank placeholders with names.
/// </summary>
public static class Scene {

    public static Transform Load(string prefsFile) {
        Engine.Load();
        PlayerPrefs.Open(prefsFile);

        Transform root = new GameObject("Game").transform;
        Node(root, "Main Camera");

        Transform audio = Node(root, "Audio");
        Add<AudioSource>(Node(audio, "BGM"));
        Add<AudioSource>(Node(audio, "SFX"));

        // Body gets one Costume renderer and each limb gets a Costume and a Lower/Costume, nine in
        // all.
        Transform character = Node(root, "Gameplay/Character/Sprite");
        foreach (string part in new[] { "Body", "LeftHand", "RightHand", "LeftLeg", "RightLeg" }) {
            Add<SpriteRenderer>(Node(character, part + "/Costume"));
            if (part != "Body") {
                Add<SpriteRenderer>(Node(character, part + "/Lower/Costume"));
            }
        }

        Transform canvas = Node(root, "Canvas");
        BuildCanvas(canvas);

        Transform manager = Node(root, "Manager");
        // GetComponent<GlobalVariable> in GameplayManager's Awake and in EquipmentManager's Init
        // finds it only once it is on this object, so it is added before them.
        Add<GlobalVariable>(manager);
        Add<GameplayManager>(manager);
        TutorialManager tutorial = Add<TutorialManager>(manager);
        // Index i is the object the tutorial pointer shows at pointer step i. The concert button
        // sits at 3, 8 and 16 and the tap button at 4, 9 and 17, the steps GameplayManager checks.
        // Row(canvas, 2, 1) at index 1 matches EquipmentManager's pointerStep. Node and Row return
        // the objects BuildCanvas already made, and the last of the 19 entries is null.
        tutorial.pointerPosition = new Transform[] {
            Node(canvas, "PanelMenu/ButtonEquipment"), Row(canvas, 2, 1), Node(canvas, "PanelMenuDetail/ButtonClose"),
            Node(canvas, "ButtonConcert"), Node(canvas, "ButtonTap"),
            Node(canvas, "PanelMenu/ButtonMarketing"), Row(canvas, 3, 1), Node(canvas, "PanelMenuDetail/ButtonClose"),
            Node(canvas, "ButtonConcert"), Node(canvas, "ButtonTap"),
            Node(canvas, "PanelPhoneCall/Button"), Node(canvas, "PanelAlertPhoneCall/PanelBonus1/Button"), Node(canvas, "PanelAlertPhoneCall/ButtonNo"),
            Node(canvas, "PanelMenu/ButtonPowerUp"), Row(canvas, 4, 3), Node(canvas, "PanelMenuDetail/ButtonClose"),
            Node(canvas, "ButtonConcert"), Node(canvas, "ButtonTap"),
            null
        };
        Add<PowerUpManager>(manager);
        CostumeManager costume = Add<CostumeManager>(manager);
        costume.head = Sprites("head", 5);
        costume.body = Sprites("body", 5);
        costume.upperHandLeft = Sprites("upperHandLeft", 5);
        costume.lowerHandLeft = Sprites("lowerHandLeft", 5);
        costume.upperHandRight = Sprites("upperHandRight", 5);
        costume.lowerhandRight = Sprites("lowerHandRight", 5);
        costume.upperLegleft = Sprites("upperLegLeft", 5);
        costume.lowerLegLeft = Sprites("lowerLegLeft", 5);
        costume.upperLegRight = Sprites("upperLegRight", 5);
        costume.lowerLegRight = Sprites("lowerLegRight", 5);
        Add<MenuManager>(manager);
        Add<AlertManager>(manager);
        Add<BuffManager>(manager).buffSprite = Sprites("buff", 3);
        Add<CameraManager>(manager);
        Add<DailyGiftManager>(manager);
        Add<DebugManager>(manager);
        // A first index of 0 gives reward0 to reward3.
        Add<PhoneCallManager>(manager).phoneRewardSprite = Sprites("reward", 4, 0);
        Add<RateManager>(manager);
        Add<EquipmentManager>(manager);
        Add<MarketingManager>(manager);
        Add<AdmobExec>(manager);

        AudioManager sound = Add<AudioManager>(audio);
        sound.audioTap = Clips("tap", 3, 1);
        // This gives genre0 to genre6; GameplayManager calls AudioGenre with 1 to 6 when a concert
        // starts and with 0 when it ends.
        sound.audioGenre = Clips("genre", 7, 0);
        sound.audioTapHit = Clip("tapHit");
        sound.audioButtonHit = Clip("button");
        sound.audioBuy = Clip("buy");
        sound.audioMoney = Clip("money");
        sound.audioUnlucky = Clip("unlucky");
        sound.audioRing = Clip("ring");
        sound.audioWhistle = Clip("whistle");
        sound.audioCoffee = Clip("coffee");
        sound.audioOkay = Clip("okay");
        sound.audioNo = Clip("no");

        return root;
    }

    /// <summary>
    /// Lays out the canvas children with the names the managers find them by; panels built with
    /// Animated start hidden.
    /// </summary>
    private static void BuildCanvas(Transform canvas) {
        Hide(Node(canvas, "PanelBlack"));

        Transform alert = Animated(canvas, "PanelAlert");
        Texts(alert, "TextTitle", "TextContent");
        Buttons(alert, "ButtonYes", "ButtonNo");

        Add<Animator>(Node(canvas, "PanelAnimationTop/Diamond"));
        Add<Animator>(Node(canvas, "PanelAnimationTop/Coin"));
        Add<Animator>(Node(canvas, "PanelAnimationTop/Firework"));
        Texts(canvas, "PanelAnimationTop/Firework/Text");

        for (int i = 1; i <= 3; i++) {
            Transform buff = Node(canvas, "PanelBuff/ButtonBuff" + i);
            Add<Image>(buff);
            Texts(buff, "TextTime", "Text");
        }

        Buttons(canvas, "PanelMenu/ButtonFansMail", "PanelMenu/ButtonEquipment", "PanelMenu/ButtonMarketing", "PanelMenu/ButtonPowerUp", "PanelMenu/ButtonWardrobe");

        Transform detail = Animated(canvas, "PanelMenuDetail");
        Buttons(detail, "ButtonClose");
        // Row counts per menu list, indexed by menu - 1: list 1 gets only an empty Content, lists
        // 2 to 4 get three rows each, and list 5 gets five.
        int[] rows = { 0, 3, 3, 3, 5 };
        for (int menu = 1; menu <= 5; menu++) {
            Node(detail, menu + "/Scroll View/Viewport/Content");
            for (int row = 1; row <= rows[menu - 1]; row++) {
                // Row returns the buy button, so its parent is the row object named 1, 2 and so
                // on. EquipmentManager counts Content's children and finds each row by that name.
                Transform item = Row(canvas, menu, row).parent;
                Node(item, "Image");
                // Rows of list 4 get no price or buy text, and only lists 2 and 3 get the level
                // text that EquipmentManager fills.
                if (menu != 4) {
                    Texts(item, "ButtonBuy/Text", "TextPrice");
                }
                if (menu == 2 || menu == 3) {
                    Texts(item, "TextLevel");
                }
                if (menu == 5) {
                    Node(item, "ImageUnused");
                }
            }
        }

        Texts(Animated(canvas, "PanelDebug"), "Text");
        Buttons(Animated(canvas, "PanelDailyGift"), "Button");

        Transform gift = Animated(canvas, "PanelAlertDailyGift");
        Texts(gift, "TextMoney");
        Buttons(gift, "ButtonYes", "ButtonNo");

        Buttons(Animated(canvas, "PanelPhoneCall"), "Button");

        Transform phone = Animated(canvas, "PanelAlertPhoneCall");
        Texts(phone, "TextContent");
        for (int i = 1; i <= 3; i++) {
            // The card Image and its sprite are in place before Animated adds AnimationController,
            // whose Awake keeps the Image's sprite to restore in ChangeReset.
            Add<Image>(Node(phone, "PanelBonus" + i)).sprite = new Sprite { name = "card" };
            Animated(phone, "PanelBonus" + i);
            Buttons(phone, "PanelBonus" + i + "/Button");
        }
        // An empty path makes Node return the animated object itself, so the Button goes on it.
        Buttons(Animated(phone, "ButtonYes"), "");
        Buttons(Animated(phone, "ButtonNo"), "");
        Node(phone, "ButtonYes").localPosition = new Vector3(120f, -200f, 0f);

        Transform rate = Animated(canvas, "PanelRate");
        for (int i = 1; i <= 5; i++) {
            Buttons(rate, "Star/" + i);
            Add<Image>(Node(rate, "Star/" + i + "/Star"));
        }
        Buttons(Animated(rate, "ButtonOk"), "");
        Texts(rate, "TextRate");

        // Host refuses every other target while Bg is active.
        Transform tutorial = Hide(Node(canvas, "PanelTutorial"));
        Buttons(tutorial, "Bg");
        Node(tutorial, "Pointer");
        Node(tutorial, "Image");
        Texts(tutorial, "PanelText/TextContent");

        Texts(canvas, "PanelTop/TextMoney", "PanelTop/TextDiamond", "PanelTop/TextConcert", "PanelTop/TextIncome");
        Buttons(canvas, "PanelTop/ButtonDiamond", "ButtonConcert");
        Texts(canvas, "ButtonConcert/Text");
        // The tap area gets an empty EventTrigger; GameplayManager.Awake adds the PointerDown and
        // PointerUp entries that Host's down and up commands invoke.
        Add<EventTrigger>(Node(canvas, "ButtonTap"));
        Hide(Node(canvas, "ButtonTap/Hold"));
    }

    //The object at this path under parent, made where it is missing.
    private static Transform Node(Transform parent, string path) {
        foreach (string part in path.Split('/')) {
            // Empty parts are skipped, so an empty path returns parent and doubled or trailing
            // slashes do no harm.
            if (part.Length == 0) {
                continue;
            }
            Transform child = parent.FindChild(part);
            // A missing child is created and parented, so "Star/3" under PanelRate makes Star once
            // and 3 beneath it.
            if (child == null) {
                child = new GameObject(part).transform;
                child.SetParent(parent);
            }
            parent = child;
        }
        return parent;
    }

    //The buy button of a row of a menu list.
    private static Transform Row(Transform canvas, int menu, int row) {
        Transform button = Node(canvas, "PanelMenuDetail/" + menu + "/Scroll View/Viewport/Content/" + row + "/ButtonBuy");
        // Row runs both from BuildCanvas and from the tutorial pointer list, and this check keeps
        // the second call from adding another Button.
        if (button.GetComponent<Button>() == null) {
            Add<Button>(button);
        }
        return button;
    }

    private static T Add<T>(Transform t) where T : Component {
        return t.gameObject.AddComponent<T>();
    }

    private static Transform Hide(Transform t) {
        t.gameObject.SetActive(false);
        return t;
    }

    //A hidden object that AnimationController shows and hides.
    private static Transform Animated(Transform parent, string path) {
        // The Animator is needed because AnimationController.SetActive plays its Show state
        // whenever it shows the object.
        Transform t = Hide(Node(parent, path));
        Add<Animator>(t);
        Add<AnimationController>(t);
        return t;
    }

    private static void Texts(Transform parent, params string[] paths) {
        foreach (string path in paths) {
            Add<Text>(Node(parent, path));
        }
    }

    private static void Buttons(Transform parent, params string[] paths) {
        foreach (string path in paths) {
            Add<Button>(Node(parent, path));
        }
    }

    /// <summary>
    /// With the default first of 1, Sprites("buff", 3) gives buff1, buff2 and buff3.
    /// </summary>
    private static Sprite[] Sprites(string name, int count, int first = 1) {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) {
            sprites[i] = new Sprite { name = name + (i + first) };
        }
        return sprites;
    }

    private static AudioClip Clip(string name) {
        return new AudioClip { name = name };
    }

    private static AudioClip[] Clips(string name, int count, int first) {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++) {
            clips[i] = Clip(name + (i + first));
        }
        return clips;
    }

}
