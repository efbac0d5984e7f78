/*
 * Plays background music and sound effects for the fishing game through one shared instance
 * reached via Instance, which Awake sets. Music uses a single AudioSource on the "BGM" child.
 * Effects go through a growing pool of AudioSources parented under the "Effect" child. The music
 * and sound switches are mirrored in UserInfo and saved to PlayerPrefs, and PlayEffect checks the
 * sound switch before playing anything. The named event methods pick a clip from the inspector
 * arrays or, by name, from misc.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

    public AudioClip[] bgm_audio;
    public AudioClip[] misc;
    public AudioClip[] fish10_Die, fish11_Die, fish12_Die, fish13_Die, fish14_Die, fish15_Die, fish16_Die, fish17_Die;
    public AudioClip btnSound, effectStarts;

    AudioSource bgm;

    Transform effect;

    /// <summary>
    /// Assigned in Awake, so Instance is null until Awake has run, and the last AudioManager to
    /// wake replaces any earlier one.
    /// </summary>
    private static AudioManager _instance;
    public static AudioManager Instance
    {
        get { return _instance; }
    }
    /// <summary>
    /// Kept as an int, so against AudioSource's 0 to 1 volume range the only settings are mute (0)
    /// and full (1).
    /// </summary>
    private int volume=1;
    /// <summary>
    /// Pool of effect sources. It starts empty and grows only inside PlayEffect; sources are never
    /// removed.
    /// </summary>
    List<AudioSource> list = new List<AudioSource>();
    void Awake()
    {
        bgm = transform.Find("BGM").GetComponent<AudioSource>();
        effect = transform.Find("Effect");
        _instance = this;
        // Applies the saved music switch at startup; OpenBGM and CloseBGM keep the flag,
        // PlayerPrefs and the source in step after that.
        bgm.enabled = UserInfo.isMusicOpen;
    }

    public void OpenBGM()
    {
        UserInfo.isMusicOpen = true;
        PlayerPrefs.SetInt("isMusicOpen", 1);
        bgm.enabled = true;
    }

    public void CloseBGM()
    {
        bgm.enabled = false;
        UserInfo.isMusicOpen = false;
        PlayerPrefs.SetInt("isMusicOpen", 0);
    }

    public void OpenEffect()
    {
        UserInfo.isSoundOpen = true;
        PlayerPrefs.SetInt("isSoundOpen", 1);
        // Re-enables every pooled source. New sources added later are created enabled anyway.
        for (int i = 0; i < list.Count; i++)
            {
                list[i].enabled = true;
            }
    }

    public void CloseEffect()
    {
        UserInfo.isSoundOpen = false;
        PlayerPrefs.SetInt("isSoundOpen", 0);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].enabled = false;
        }
    }

    public void PlayBGM()
    {
        // Random.Range with ints excludes the upper bound, so a 3-clip array gives index 0, 1 or
        // 2; an empty array gives index 0 and fails.
        bgm.clip = bgm_audio[Random.Range(0, bgm_audio.Length)];
        bgm.Play();
    }

    public void PlayWave()
    {
        // Uses the music source, so the wave clip replaces the current background track until
        // PlayBGM is called again.
        bgm.clip = GetClip("wave");
        bgm.Play();
    }

    public void PlayDie(FishKind kind)
    {
        switch (kind)
        {
           case FishKind.FISHKIND_10: PlayEffect(fish10_Die[Random.Range(0, fish10_Die.Length)]); break;
           case FishKind.FISHKIND_11: PlayEffect(fish11_Die[Random.Range(0, fish11_Die.Length)]); break;
           case FishKind.FISHKIND_12: PlayEffect(fish12_Die[Random.Range(0, fish12_Die.Length)]); break;
           case FishKind.FISHKIND_13: PlayEffect(fish13_Die[Random.Range(0, fish13_Die.Length)]); break;
           case FishKind.FISHKIND_14: PlayEffect(fish14_Die[Random.Range(0, fish14_Die.Length)]); break;
           case FishKind.FISHKIND_15: PlayEffect(fish15_Die[Random.Range(0, fish15_Die.Length)]); break;
           case FishKind.FISHKIND_16: PlayEffect(fish16_Die[Random.Range(0, fish16_Die.Length)]); break;
           case FishKind.FISHKIND_17: PlayEffect(fish17_Die[Random.Range(0, fish17_Die.Length)]); break;
           // Kinds outside 10 to 17 have no death clips of their own and fall back to the generic
           // "catch" clip.
           default: PlayEffect(GetClip("catch")); break;
        }
    }
    
    public void GunUpGrade()
    {
        PlayEffect(GetClip("cannonSwitch"));
    }

    public void Gold()
    {
        PlayEffect(GetClip("gold"));
    }

    public void Insert()
    {
        PlayEffect(GetClip("insert"));
    }

    public void Casting(PlayerState state)
    {
        // PowerPlay swaps in the "ion_" variant of the clip; the same choice is made in CatchFish
        // and Fire.
        if (state == PlayerState.PowerPlay)
        {
            PlayEffect(GetClip("ion_casting"));
        }
        else
        {
            PlayEffect(GetClip("casting"));
        }
        
    }

    public void CatchFish(PlayerState state)
    {
        if (state == PlayerState.PowerPlay)
        {
            PlayEffect(GetClip("ion_catch"));
        }
        else
        {
            PlayEffect(GetClip("catch"));
        }
    }

    public void Fire(PlayerState state)
    {
        if (state == PlayerState.PowerPlay)
        {
            PlayEffect(GetClip("ion_fire"));
        }
        else
        {
            PlayEffect(GetClip("fire"));
        }
    }

    public void IonGet()
    {
        PlayEffect(GetClip("ion_get"));
    }

    public void Locked()
    {
        PlayEffect(GetClip("lock"));
    }

    public void SuperBomb()
    {
        PlayEffect(GetClip("superarm"));
    }

    public void Bingo()
    {
        PlayEffect(GetClip("bingo"));
    }

    public void OnBtnClick()
    {
        PlayEffect(btnSound);
    }

    public void SetVolume(int volume)
    {
        this.volume = volume;
        ResetVolume();
    }

    public void RewardEffect()
    {
        PlayEffect(effectStarts);
    }

    /// <summary>
    /// Pushes the stored volume to the music source and all pooled sources. Sources created later
    /// take it in PlayEffect.
    /// </summary>
    void ResetVolume()
    {
        bgm.volume = volume;
        for (int i = 0; i < list.Count; i++)
        {
            list[i].volume = volume;
        }
    }

    void PlayEffect(AudioClip clip)
    {
        // With sound off nothing plays and no pool source is created.
        if (!UserInfo.isSoundOpen) return;
        for (int i = 0; i < list.Count; i++)
        {
            // Takes the first source that is idle, or that already holds this clip, which restarts
            // it rather than stacking copies. With sources A (playing "fire") and B (idle), "fire"
            // restarts on A and "gold" goes to B.
            if (!list[i].isPlaying||list[i].clip==clip)
            {
                list[i].clip = clip;
                list[i].Play();
                return;
            }
        }
        // No source is free, so a new child object is added, named by its pool index.
        AudioSource source = new GameObject(list.Count.ToString()).AddComponent<AudioSource>();//创建新的子物体，添加音效源
        source.playOnAwake = false;
        source.transform.parent = effect;
        source.clip = clip;
        source.Play();
        source.volume = volume;
        list.Add(source);
    }

    AudioClip GetClip(string name)
    {
        // Linear search by clip name; the first match wins, and an unknown name returns null.
        for (int i = 0; i < misc.Length; i++)
        {
            if (misc[i].name == name)
            {
                return misc[i];
            }
        }
        return null;
    }
}
