// Stand-in for the Unity engine (UnityEngine): AudioSource keeps its settings and plays nothing. It counts as playing
// from Play until Stop, or until its clip's length has passed (unscaled time, as audio) when it does not loop.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        [EngineState] bool m_Playing, m_Paused;
        [EngineState] float m_Start, m_PausedAt, m_OneShotEnd = float.NegativeInfinity;

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                float now = Time.unscaledTime;
                if (now < m_OneShotEnd) return true;
                if (!m_Playing || m_Paused || clip == null) return false;
                return loop || now - m_Start < Length(clip);
            }
        }

        // Play after Pause goes on from where it was, as in Unity.
        public void Play()
        {
            if (m_Paused) { m_Paused = false; m_Start += Time.unscaledTime - m_PausedAt; return; }
            m_Playing = true; m_Start = Time.unscaledTime;
        }
        public void Stop() { m_Playing = m_Paused = false; m_OneShotEnd = float.NegativeInfinity; }
        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_Paused = true; m_PausedAt = Time.unscaledTime;
        }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.unscaledTime + Length(clip));
        }

        float Length(AudioClip c) { return c.length / Mathf.Max(Mathf.Abs(pitch), 0.01f); }
    }
}
