using System.Collections;
using UnityEngine;

/// <summary>
/// Music and sound effects, kept across scenes. The clips are set on the "GameSound" prefab.
/// </summary>
[Prefab("GameSound", true)]
public class GameSound : MBSingleton<GameSound> {
    public AudioClip seStartButton;
    public AudioClip seUnlock;
    public AudioClip seEquip;
    public AudioClip seSelect;
    public AudioClip seButton;

    /// <summary>
    /// One per stage, indexed by stageNumber % 7.
    /// </summary>
    public AudioClip[] bgmStages;
    public AudioClip bgmBoss;
    public AudioClip bgmMidBoss;
    public AudioClip bgmEnding;
    public AudioClip bgmResult;
    public AudioClip bgmShop;
    public AudioClip bgmStatus;
    public AudioClip bgmStageSelect;
    public AudioClip bgmTitle;

    AudioSource bgm;
    AudioSource se;
    float bgmVolume = 1f;
    // The music slider's factor on each scene's own music volume.
    float musicVolume = 1f;
    Coroutine fade;

    void Awake() {
        bgm = gameObject.AddComponent<AudioSource>();
        bgm.loop = true;
        se = gameObject.AddComponent<AudioSource>();
        DataManager.GameData.OnMusicVolumeChanged += v => { musicVolume = v; bgm.volume = bgmVolume * v; };
        DataManager.GameData.OnSoundVolumeChanged += v => se.volume = v;
    }

    /// <summary>
    /// Plays clip at the music volume last set. A fade in progress is cancelled, and the clip
    /// already playing is not restarted.
    /// </summary>
    public void playBgm(AudioClip clip) {
        playBgm(clip, bgmVolume);
    }

    public void playBgm(AudioClip clip, float volume) {
        stopFade();
        bgmVolume = volume;
        bgm.volume = volume * musicVolume;
        if (bgm.clip == clip && bgm.isPlaying) return;
        bgm.clip = clip;
        bgm.Play();
    }

    /// <summary>
    /// Fades the music out over seconds of unscaled time, then stops it.
    /// </summary>
    public void stopBgm(float seconds) {
        stopFade();
        fade = StartCoroutine(fadeOutCr(seconds));
    }

    public void setBgmVolume(float volume) {
        bgmVolume = volume;
        bgm.volume = volume * musicVolume;
    }

    /// <summary>
    /// Plays a one-shot effect; an empty slot is silent.
    /// </summary>
    public void playSe(AudioClip clip) {
        if (clip == null) return;
        se.PlayOneShot(clip);
    }

    public void playButton() {
        playSe(seButton);
    }

    void stopFade() {
        if (fade != null) {
            StopCoroutine(fade);
            fade = null;
        }
    }

    IEnumerator fadeOutCr(float seconds) {
        float v0 = bgm.volume;
        float t = 0f;
        while (t < seconds) {
            bgm.volume = v0 * (1f - t / seconds);
            yield return null;
            t += Time.unscaledDeltaTime;
        }
        bgm.volume = 0f;
        bgm.Stop();
        fade = null;
    }
}
