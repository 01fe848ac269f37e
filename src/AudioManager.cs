/*
 * Plays the game's music and sound effects through two child audio sources, one for background
 * music and one for one-shot effects. Other components call the public Audio methods through the
 * static instance, which is set in Awake so it exists before any Start runs. Update also plays a
 * whistle every 45 seconds of frame time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {
    public static AudioManager instance;

    public AudioClip[] audioTap; //Audio tap.
    public AudioClip[] audioGenre; //Audio genre.
    public AudioClip audioTapHit; //Audio tap hit.
    public AudioClip audioButtonHit; //Audio button.
    public AudioClip audioBuy; //Audio buy.
    public AudioClip audioMoney; //AUdio money.
    public AudioClip audioUnlucky; //Audio unlucky.
    public AudioClip audioRing; //Audio ring.
    public AudioClip audioWhistle; //Audio whistle.
    public AudioClip audioCoffee; //Audio coffe.
    public AudioClip audioOkay; //Audio okay.
    public AudioClip audioNo; //Audio no.

    private AudioSource bgmSource; //BGM audio source.
    private AudioSource sfxSource; //SFX audio source.

    private bool isAudioTapReady; //Flag audio tap ready.

    /// <summary>
    /// Seconds since the last whistle; reset to zero each time it reaches 45.
    /// </summary>
    private float time;

    // Use this for initialization
    void Awake() {
        instance = this;
    }

    void Start() {
        Init();
    }

    // Update is called once per frame
    void Update() {
        time += Time.deltaTime;

        if(time >= 45f) {
            time = 0f;
            AudioWhistle();
        }
    }

    private void Init() {
        //Init audio source.
        bgmSource = transform.FindChild("BGM").GetComponent<AudioSource>();
        sfxSource = transform.FindChild("SFX").GetComponent<AudioSource>();

        AudioGenre(0);

        //Init audio tap ready flag.
        isAudioTapReady = true;
    }

    IEnumerator TapCoroutine() {
        // Random.Range with int arguments excludes the upper bound, so any index of audioTap can
        // be picked.
        AudioClip ac = audioTap[Random.Range(0, audioTap.Length)];

        sfxSource.PlayOneShot(ac, 0.1f);

        yield return new WaitForSeconds(0.8f);

        isAudioTapReady = true;
    }

    #region Audio function.
    public void AudioTap() {

        sfxSource.PlayOneShot(audioTapHit, 3f);

        // The hit sound plays on every tap, but the random tap clip plays at most once per 0.8 s,
        // because the flag stays false until TapCoroutine finishes its wait.
        if (isAudioTapReady) {
            isAudioTapReady = false;

            StartCoroutine(TapCoroutine());
        }
    }

    public void AudioButton() {
        sfxSource.PlayOneShot(audioButtonHit, 8f);
    }

    public void AudioBuy() {
        sfxSource.PlayOneShot(audioBuy, 15f);
    }

    public void AudioMoney() {
        sfxSource.PlayOneShot(audioMoney, 3f);
    }

    public void AudioUnlucky() {
        sfxSource.PlayOneShot(audioUnlucky, 5f);
    }

    public void AudioRing() {
        sfxSource.PlayOneShot(audioRing, 3f);
    }

    public void AudioWhistle() {
        sfxSource.PlayOneShot(audioWhistle, 2.5f);
    }

    public void AudioCoffee() {
        sfxSource.PlayOneShot(audioCoffee, 1.5f);
    }

    public void AudioOkay() {
        sfxSource.PlayOneShot(audioOkay, 1f);
    }

    public void AudioNo() {
        sfxSource.PlayOneShot(audioNo, 3f);

        // Every call to the failure sound also starts a camera shake.
        CameraManager.instance.InitShake();
    }

    /// <summary>
    /// The number picks both the volume and the clip from audioGenre; for example, 1 gives full
    /// volume and 2 gives 0.2. A number above 6 keeps the previous volume but still indexes
    /// audioGenre.
    /// </summary>
    public void AudioGenre(int number) {

        if(number == 0) {
            bgmSource.volume = 0.6f;

        } else if(number == 1) {
            bgmSource.volume = 1f;

        } else if (number == 2) {
            bgmSource.volume = 0.2f;

        } else if (number == 3) {
            bgmSource.volume = 0.4f;

        } else if (number == 4) {
            bgmSource.volume = 0.35f;

        } else if (number == 5) {
            bgmSource.volume = 0.5f;

        } else if (number == 6) {
            bgmSource.volume = 0.4f;

        }

        bgmSource.clip = audioGenre[number];
        bgmSource.Play();
    }
    #endregion
}
