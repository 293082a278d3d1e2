// Stands in for the engine's UnityEngine.AudioSource: nothing is heard; a source
// prints "[sound] <clip> ..." when it starts playing (nothing when muted, at volume 0, or on a
// disabled source or inactive object).
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        private bool playing;
        private float endTime;
        private int playId;

        /// <summary>True from Play until Stop, or until the clip's length has passed when not looping.</summary>
        public bool isPlaying
        {
            get { return playing && (loop || Time.time <= endTime); }
        }

        public void Play()
        {
            playId++;
            Begin(clip, volume);
        }

        public void PlayDelayed(float _delay)
        {
            int id = ++playId;
            playing = true;
            endTime = float.MaxValue;
            EngineDriver.After(_delay, delegate
            {
                if (id == playId && !destroyed) Begin(clip, volume);
            });
        }

        private void Begin(AudioClip _clip, float _volume)
        {
            playing = true;
            endTime = Time.time + (_clip != null ? _clip.length : 0f);
            Print(_clip, _volume, loop);
        }

        private void Print(AudioClip _clip, float _volume, bool _loop)
        {
            if (mute || _volume <= 0f || _clip == null || !isActiveAndEnabled) return;
            string line = "[sound] " + _clip.name;
            if (_volume != 1f) line += " volume " + _volume.ToString("0.##", CultureInfo.InvariantCulture);
            if (pitch != 1f) line += " pitch " + pitch.ToString("0.##", CultureInfo.InvariantCulture);
            if (_loop) line += " loop";
            Console.WriteLine(line);
        }
    }
}
