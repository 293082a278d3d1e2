using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound events by name and the music loop. A static class: it makes its own object with the
/// audio sources on first use, so the scene places nothing for it.
/// Interface.Update eases musicVolume and sfxVolume toward the options (floor float.Epsilon) and
/// Publi zeroes the music during a video; both levels apply at once to what is playing.
/// </summary>
public static class MelvovexAudio
{
    const string musicClip = "music";

    static float m_musicVolume = 1f;
    static float m_sfxVolume = 1f;

    static GameObject holder;
    static AudioSource music;
    static List<AudioSource> sources = new List<AudioSource>();
    // Each sound's own volume, before sfxVolume.
    static Dictionary<AudioSource, float> baseVolumes = new Dictionary<AudioSource, float>();
    static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    /// <summary>
    /// The music starts the first time it is set audible with the music option on; at the floor
    /// it is muted.
    /// </summary>
    public static float musicVolume
    {
        get { return m_musicVolume; }
        set
        {
            m_musicVolume = value;
            Holder();
            music.volume = value;
            music.mute = value <= float.Epsilon;
            if (!music.mute && !music.isPlaying && Options.music.content)
            {
                music.Play();
            }
        }
    }

    public static float sfxVolume
    {
        get { return m_sfxVolume; }
        set
        {
            m_sfxVolume = value;
            Holder();
            foreach (AudioSource source in sources)
            {
                if (source.isPlaying)
                {
                    source.volume = baseVolumes[source] * value;
                }
            }
        }
    }

    /// <summary>
    /// Plays the sound _name after _delay seconds. Nothing plays while the sound option is off
    /// (sfxVolume only fades toward it).
    /// </summary>
    public static void WEvent(string _name, float _delay = 0f, float _volume = 1f, float _pitch = 1f)
    {
        if (Options.sound != null && !Options.sound.content)
        {
            return;
        }
        AudioSource source = FreeSource();
        source.clip = Clip(_name);
        baseVolumes[source] = _volume;
        source.volume = _volume * m_sfxVolume;
        source.pitch = _pitch;
        if (_delay > 0f)
        {
            source.PlayDelayed(_delay);
        }
        else
        {
            source.Play();
        }
    }

    /// <summary>
    /// (Re)makes the object after the engine destroyed it.
    /// </summary>
    static void Holder()
    {
        if (holder != null)
        {
            return;
        }
        holder = new GameObject("MelvovexAudio");
        sources.Clear();
        baseVolumes.Clear();
        music = NewSource();
        music.clip = Clip(musicClip);
        music.loop = true;
    }

    static AudioSource NewSource()
    {
        AudioSource source = holder.AddComponent<AudioSource>();
        source.playOnAwake = false;
        return source;
    }

    static AudioSource FreeSource()
    {
        Holder();
        foreach (AudioSource source in sources)
        {
            if (!source.isPlaying)
            {
                return source;
            }
        }
        AudioSource added = NewSource();
        sources.Add(added);
        return added;
    }

    static AudioClip Clip(string _name)
    {
        AudioClip clip;
        if (!clips.TryGetValue(_name, out clip))
        {
            clip = Resources.Load<AudioClip>(_name);
            clips[_name] = clip;
        }
        return clip;
    }
}
