using UnityEngine;

/// <summary>
/// Moves the Main Camera around a saved rest position. A one-shot shake fades out; a loop shake
/// keeps going until InitShakeLoopEnd lets it fade.
/// </summary>
public class CameraManager : MonoBehaviour {
    public static CameraManager instance;

    private Transform mainCamera; //Main camera.
    private Vector3 nowPosition; //Location is now.

    private bool isShake; //Flag shake.
    private bool isShakeLoop; //Flag shake loop.
    private bool isShakeLoopEnd; //Flag shake loop end.
    private float shakeIntensity; //Shake intensity.
    private float shakeDecay; //Shake decay.

    // Use this for initialization
    void Awake() {
        instance = this;
    }

    void Start() {
        mainCamera = transform.parent.FindChild("Main Camera");
    }

    public void InitShake() {

        //Be carefull with that, don't put while shake still on going.
        if (!isShake && !isShakeLoop) {
            nowPosition = mainCamera.localPosition;
            // 0.2 intensity fading 0.01 per frame lasts about 20 frames.
            shakeIntensity = 0.2f;
            shakeDecay = 0.01f;
            isShake = true;
        }
    }

    /// <summary>
    /// Started mid-shake, it keeps the rest position saved when that shake began.
    /// </summary>
    public void InitShakeLoop(float intensity) {
        if (!isShake && !isShakeLoop) {
            nowPosition = mainCamera.localPosition;
        }
        shakeIntensity = intensity;
        shakeDecay = 0f;
        isShakeLoop = true;
    }

    public void InitShakeLoopEnd() {
        isShakeLoopEnd = true;

        shakeIntensity = 0.15f;
        shakeDecay = 0.01f;
    }

    void Update() {
        // A loop shake takes priority; while it runs, a one-shot shake waits in the background.
        if (isShakeLoop) {
            ShakeLoop();

        } else if (isShake) {
            ShakeOnce();

        }
    }

    private void ShakeOnce() {
        if (shakeIntensity > 0) {
            mainCamera.localPosition = nowPosition + Random.insideUnitSphere * shakeIntensity;
            shakeIntensity -= shakeDecay;

        } else if (isShake) {
            mainCamera.localPosition = nowPosition;
            isShake = false;
        }
    }

    private void ShakeLoop() {
        // Until the end is requested the intensity stays fixed, because the loop's decay is 0.
        if (!isShakeLoopEnd) {
            mainCamera.localPosition = nowPosition + Random.insideUnitSphere * shakeIntensity;

        } else if (shakeIntensity > 0) {
            mainCamera.localPosition = nowPosition + Random.insideUnitSphere * shakeIntensity;
            shakeIntensity -= shakeDecay;

        } else if (isShakeLoop) {
            mainCamera.localPosition = nowPosition;

            isShakeLoop = false;
            isShakeLoopEnd = false;
        }
    }

}
