// Stand-in for the Unity engine (UnityEngine): the legacy Animation component. Its clips come from the view (clips
// "Idle|Open:0.5", a name with an optional length in seconds, 1 s if none); Play starts one, which then plays once
// for its length in game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal bool m_Playing;
        float m_Time, m_Since;
        internal AnimationState(string name, float length) { this.name = name; this.length = length; }

        public string name { get; }
        public float length { get; }
        public float time
        {
            get { return m_Playing ? m_Time + (Time.time - m_Since) : m_Time; }
            set { m_Time = value; m_Since = Time.time; }
        }
        internal void Start() { m_Playing = true; time = 0; }
        internal void Stop() { m_Time = time; m_Playing = false; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        // Stand-in only, set by views: the clips, "name" or "name:seconds", separated by "|".
        public string clips = "";
        [EngineState] string m_Parsed;
        [EngineState] List<AnimationState> m_States;

        public AnimationState this[string name]
        {
            get { foreach (AnimationState s in States()) if (s.name == name) return s; return null; }
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            foreach (AnimationState s in States()) if (s.m_Playing) s.Stop();
            state.Start();
            return true;
        }
        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.m_Playing && isActiveAndEnabled && s.time < s.length;
        }

        public IEnumerator GetEnumerator() { return States().GetEnumerator(); }

        List<AnimationState> States()
        {
            if (m_States != null && m_Parsed == clips) return m_States;
            m_Parsed = clips;
            m_States = new List<AnimationState>();
            foreach (string part in (clips ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = part.Split(':');
                m_States.Add(new AnimationState(kv[0].Trim(), kv.Length > 1 ? float.Parse(kv[1], CultureInfo.InvariantCulture) : 1f));
            }
            return m_States;
        }
    }
}
