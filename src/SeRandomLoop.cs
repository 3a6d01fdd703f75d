/*
 * Keeps an AudioSource playing random clips back to back while enabled by play. Each time the
 * source goes silent, Update picks a new clip from the list selected by clips_index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class SeRandomLoop : MonoBehaviour {

    private AudioSource source;
    private bool isPlaying;
    public List<AudioClip> clips;
    public List<AudioClip> clips1;
    public List<AudioClip> clips2;
    int clips_index;

    void Start()
    {
        this.source = GetComponent<AudioSource>();
        this.isPlaying = false;
    }

    void Update()
    {
        // Checked every frame: play only sets the flag, so the first clip starts on the next
        // Update.
        if (this.isPlaying && !source.isPlaying)
        {
            setRandomClip();
            this.source.Play();
        }
    }

    void setRandomClip()
    {
        List<AudioClip> clips_area;

        switch (clips_index)
        {
            // Index 1 uses clips1, 2 uses clips2, and any other value uses clips.
            default:
                clips_area = clips;
                break;
            case 1:
                clips_area = clips1;
                break;
            case 2:
                clips_area = clips2;
                break;
        }
        // With an empty list nothing plays, and the check repeats every frame until clips exist or
        // stop is called.
        if (clips_area.Count == 0)
        {
            source.clip = null;
            source.Stop();
            return;
        }
        // The integer Random.Range excludes its upper bound, so every index in the list can be
        // picked.
        this.source.clip = clips_area[Random.Range(0, clips_area.Count)];
    }

    public void setClipsIndex(int index )
    {
        // The new list is used from the next clip on; the current clip keeps playing.
        this.clips_index = index;
    }

    public void addClip(AudioClip clip)
    {
        this.clips.Add(clip);
    }

    public void play()
    {
        if (this.isPlaying) return;
        this.isPlaying = true;
    }

    public void stop()
    {
        if (!this.isPlaying) return;
        this.isPlaying = false;
        this.source.Stop();
    }
}
