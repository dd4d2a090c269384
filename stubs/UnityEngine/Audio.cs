// Stand-ins for UnityEngine.AudioClip, AudioSource, AudioListener and UnityEngine.Audio.AudioMixer: no
// sound is made; a source keeps what the scripts set (clip, volume, pitch, loop) and is playing for the
// clip's length (a blank clip lasts one second) or until stopped; a mixer keeps its exposed values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;

        public AudioClip()
        {
            name = "clip";
        }

        // A blank clip, as the scenes use for art that isn't there.
        public static AudioClip Blank(string name, float length = 1f)
        {
            return new AudioClip { name = name, length = length };
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Loop;
        bool playing;
        float startTime;
        float endTime;

        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying
        {
            get
            {
                if (!playing || destroyed)
                {
                    return false;
                }
                return Time.time >= startTime && (m_Loop && m_Clip != null || Time.time < endTime);
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            playing = true;
            startTime = Time.time + delay;
            float length = m_Clip != null ? m_Clip.length : 0f;
            endTime = startTime + length / Mathf.Max(0.01f, Mathf.Abs(m_Pitch));
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// volumeScale is ignored in this stub, unlike Unity, which scales the one-shot's volume by
        /// it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                return;
            }
            oneShots.Add(clip);
            if (!isPlaying)
            {
                playing = true;
                startTime = Time.time;
                endTime = Time.time + clip.length;
            }
            else
            {
                endTime = Mathf.Max(endTime, Time.time + clip.length);
            }
        }
    }

    public class AudioListener : Behaviour
    {
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Any name is kept and true is returned, unlike Unity, which returns false for a parameter
        /// the mixer does not expose; GetFloat then finds only names set here.
        /// </summary>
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
