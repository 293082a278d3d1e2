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
            Begin();
        }

        public void PlayDelayed(float _delay)
        {
            int id = ++playId;
            playing = true;
            endTime = float.MaxValue;
            EngineDriver.After(_delay, delegate
            {
                if (id == playId && !destroyed) Begin();
            });
        }

        private void Begin()
        {
            playing = true;
            endTime = Time.time + (clip != null ? clip.length : 0f);
            Print();
        }

        private void Print()
        {
            if (mute || volume <= 0f || clip == null || !isActiveAndEnabled) return;
            string line = "[sound] " + clip.name;
            if (volume != 1f) line += " volume " + volume.ToString("0.##", CultureInfo.InvariantCulture);
            if (pitch != 1f) line += " pitch " + pitch.ToString("0.##", CultureInfo.InvariantCulture);
            if (loop) line += " loop";
            Console.WriteLine(line);
        }
    }
}
