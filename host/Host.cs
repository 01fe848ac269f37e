/*
 * Carries out console commands against the scene tree that Start builds, so Start must run before
 * Execute, Find or OnScreen use root. Execute splits a line into a verb and an argument. Click
 * goes to a Button's onClick, down and up go to the matching EventTrigger entries, and key escape
 * goes to Engine.Press. Wait calls Engine.Frame repeatedly, ad sets the Advertisement values, and
 * screen prints every active Text. Input commands reach a component only through OnScreen, which
 * turns away hidden targets, and everything except the tutorial background while that background
 * is active.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs one game: loads the scene, starts it, and carries out the player's typed commands.
/// Every line the game prints goes through Engine.Say.
/// </summary>
public static class Host {

    public static Transform root;

    public static void Start(string prefsFile) {
        // Scene.Load also opens the prefs file; Engine.Frame is then called once before any
        // command is read.
        root = Scene.Load(prefsFile);
        Engine.Frame();
    }

    //Carries out one command; false when the game has ended.
    public static bool Execute(string line) {
        // Splitting into at most two parts keeps spaces inside the argument: "click
        // Canvas/PanelMenu/ButtonEquipment" gives the verb and the path, and a blank line gives
        // one empty word that the empty case ignores.
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;

        switch (words[0]) {
            case "click":
                Button button = OnScreen<Button>(argument);
                if (button != null) {
                    button.onClick.Invoke();
                    Engine.Frame();
                }
                break;
            case "down":
            case "up":
                EventTrigger trigger = OnScreen<EventTrigger>(argument);
                if (trigger != null) {
                    EventTriggerType type = words[0] == "down" ? EventTriggerType.PointerDown : EventTriggerType.PointerUp;
                    foreach (EventTrigger.Entry entry in trigger.triggers) {
                        if (entry.eventID == type) {
                            entry.callback.Invoke(new BaseEventData());
                        }
                    }
                    Engine.Frame();
                }
                break;
            case "key":
                if (argument != "escape") {
                    Engine.Say("unknown key: " + argument);
                    break;
                }
                Engine.Press(KeyCode.Escape);
                Engine.Frame();
                break;
            case "wait":
                float seconds;
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
                    Engine.Say("wait takes seconds, for example: wait 1.5");
                    break;
                }
                // Each Engine.Frame call counts as Engine.FrameTime seconds, and the loop stops
                // early once Engine.quit is set; zero or negative seconds call no frame.
                for (float waited = 0f; waited < seconds && !Engine.quit; waited += Engine.FrameTime) {
                    Engine.Frame();
                }
                break;
            case "ad":
                Ad(argument);
                break;
            case "screen":
                Screen(root, "");
                break;
            case "quit":
                return false;
            case "":
                break;
            default:
                Engine.Say("unknown command: " + line);
                break;
        }
        // Program stops reading commands once this is false.
        return !Engine.quit;
    }

    private static void Ad(string argument) {
        switch (argument) {
            case "ready": Advertisement.ready = true; break;
            case "none": Advertisement.ready = false; break;
            case "finish": Advertisement.result = ShowResult.Finished; break;
            case "skip": Advertisement.result = ShowResult.Skipped; break;
            case "fail": Advertisement.result = ShowResult.Failed; break;
            default: Engine.Say("ad takes ready, none, finish, skip or fail"); break;
        }
    }

    //The object at this path under the root, or null.
    public static Transform Find(string path) {
        Transform t = root;
        foreach (string part in path.Split('/')) {
            t = t == null ? null : t.FindChild(part);
        }
        return t;
    }

    //The component T at this path under the root, if it is on screen.
    private static T OnScreen<T>(string path) where T : class {
        Transform t = Find(path);
        T component = t == null ? null : t.GetComponent<T>();
        // activeInHierarchy also refuses a button whose own object is active but which sits under
        // a hidden panel.
        if (component == null || !t.gameObject.activeInHierarchy) {
            Engine.Say("not on screen: " + path);
            return null;
        }
        // The tutorial's background takes every tap while one of its lines shows.
        Transform bg = Find("Canvas/PanelTutorial/Bg");
        // The background itself stays clickable.
        if (t != bg && bg.gameObject.activeInHierarchy) {
            Engine.Say("covered by the tutorial: " + path);
            return null;
        }
        return component;
    }

    //Every active Text under t, with its path.
    private static void Screen(Transform t, string path) {
        // Stopping at an object that is inactive itself skips its whole subtree, so only texts
        // active in the hierarchy are printed. The root's children get paths without a leading
        // slash, and newlines are escaped so each text stays on one output line.
        if (!t.gameObject.activeSelf) {
            return;
        }
        Text text = t.GetComponent<Text>();
        if (text != null) {
            Engine.Say(path + ": " + text.text.Replace("\n", "\\n"));
        }
        for (int i = 0; i < t.childCount; i++) {
            Transform child = t.GetChild(i);
            Screen(child, path.Length == 0 ? child.name : path + "/" + child.name);
        }
    }

}
