// Stand-in for the Unity engine (UnityEngine): AudioSource keeps its settings and plays nothing. It counts as playing
// from Play until Stop, or until its clip's length has passed (unscaled time, as audio) when it does not loop.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;
        [EngineState] bool m_Playing;
        [EngineState] float m_Start;

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                if (!m_Playing || clip == null) return false;
                return loop || Time.unscaledTime - m_Start < Length(clip);
            }
        }

        public void Play()
        {
            m_Playing = true; m_Start = Time.unscaledTime;
        }
        public void Stop() { m_Playing = false; }

        float Length(AudioClip c) { return c.length / Mathf.Max(Mathf.Abs(pitch), 0.01f); }
    }
}
