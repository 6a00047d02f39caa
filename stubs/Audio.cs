// Stand-in for Unity (UnityEngine, UnityEngine.Audio): clips with a length, sources that play
// until it has passed on unscaled time, and a mixer that keeps its values; no sound is made.
// Written for this project's scripts; it is not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Seconds, given by the host.
        /// </summary>
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private bool playing;
        private bool paused;
        private double startedAt;
        private double pausedAt;

        public bool isPlaying
        {
            get { return playing && !paused && Engine.audioClock - startedAt < clip.length; }
        }

        /// <summary>
        /// Turning the source off stops it.
        /// </summary>
        public override bool enabled
        {
            get { return base.enabled; }
            set
            {
                base.enabled = value;
                if (!value)
                {
                    Stop();
                }
            }
        }

        public void Play()
        {
            if (enabled && clip != null)
            {
                playing = true;
                paused = false;
                startedAt = Engine.audioClock;
            }
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                paused = true;
                pausedAt = Engine.audioClock;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                startedAt += Engine.audioClock - pausedAt;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}
