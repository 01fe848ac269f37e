using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message panel that hides itself 5 seconds after the last message.
/// </summary>
public class DebugManager : MonoBehaviour {
    public static DebugManager instance;

    private Transform panelDebug; //Panel debug.
    private Text textDebug; //Text debug.

    private bool isDebug; //Flag debug.
    private float time; //Time.

    // Use this for initialization
    void Awake() {
        instance = this;
    }

    void Start() {
        Init();
    }

    // Update is called once per frame
    void Update() {
        if (isDebug) {
            time += Time.deltaTime;

            if(time >= 5f) {
                time = 0f;
                isDebug = false;
                panelDebug.GetComponent<AnimationController>().SetActive(false);
            }
        }
    }

    private void Init() {
        Transform canvas = transform.parent.FindChild("Canvas");

        panelDebug = canvas.FindChild("PanelDebug");
        textDebug = panelDebug.FindChild("Text").GetComponent<Text>();
    }

    //Function set debug text.
    public void Debug(string s) {
        // A new message while one is showing replaces the text and restarts the 5 s timer.
        isDebug = true;
        time = 0f;
        textDebug.text = string.Empty + s;
        panelDebug.GetComponent<AnimationController>().SetActive(true);
    }

}
