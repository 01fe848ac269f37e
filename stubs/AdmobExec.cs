// Stand-in for the AdMob interstitial wrapper: no ad service is rebuilt; it prints that an
// interstitial is shown.
using UnityEngine;

public class AdmobExec : MonoBehaviour {
    public static AdmobExec instance;

    void Awake() {
        instance = this;
    }

    public void ShowIntersitial(bool isForced) {
        print("interstitial shown");
    }
}
