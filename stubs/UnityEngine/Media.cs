// Stand-in for the Unity engine: audio, particles, lights, sprites and the canvas group. Nothing
// is heard or drawn; each keeps the state that the game reads back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A blank placeholder clip of a length.
    /// </summary>
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] private float m_PlayingUntil = -1;

        /// <summary>
        /// Every clip this source played, in order: what a listener would have heard.
        /// </summary>
        [NonSerialized] public List<AudioClip> playedClips = new List<AudioClip>();

        public bool isPlaying { get { return Time.time < m_PlayingUntil; } }

        public void Play() { PlayOneShot(clip); }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                playedClips.Add(clip);
                m_PlayingUntil = Mathf.Max(m_PlayingUntil, Time.time + clip.length);
            }
        }
    }

    public class ParticleSystem : Component
    {
        private float m_RateOverTime = 10;
        [NonSerialized] private bool m_IsPlaying;

        public bool isPlaying { get { return m_IsPlaying; } }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play() { m_IsPlaying = true; }

        public void Stop() { m_IsPlaying = false; }

        /// <summary>
        /// A handle on its system's emission: a stored copy still changes the system.
        /// </summary>
        public struct EmissionModule
        {
            private ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public float rateOverTime
            {
                get { return m_System.m_RateOverTime; }
                set { m_System.m_RateOverTime = value; }
            }
        }
    }

    public class LensFlare : Behaviour
    {
        public float brightness;
    }

    public class Light : Behaviour { }

    /// <summary>
    /// A blank placeholder sprite.
    /// </summary>
    public sealed class Sprite : Object { }

    public class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }
}
