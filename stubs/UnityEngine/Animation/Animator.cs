// Stand-in for the Unity engine (UnityEngine): Animator without controllers. A trigger, CrossFade or Play makes a state
// current at once ("JumpTrigger" makes "Jump" current); its normalizedTime grows with game time * speed over its length.
// The view sets the first state (defaultState) and the lengths (stateLengths "Start:2|Jump:0.8"; 1 s if unnamed).
// The state starts again from defaultState when the Animator or its object is enabled again, as in Unity.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string m_Name;
        internal AnimatorStateInfo(string name, float normalizedTime, float length) { m_Name = name; this.normalizedTime = normalizedTime; this.length = length; }
        public float normalizedTime { get; }
        public float length { get; }
        public float speed { get { return 1f; } }
        public bool IsName(string name) { return m_Name != null && (name == m_Name || name == "Base Layer." + m_Name); }
    }

    public class Animator : Behaviour
    {
        // Stand-in only, set by views: the state current at first, and the states' lengths in seconds.
        public string defaultState = "";
        public string stateLengths = "";

        static readonly List<Animator> s_All = new List<Animator>();
        [EngineState] bool m_Listed, m_Running;
        [EngineState] string m_State;
        [EngineState] float m_Elapsed, m_LastTime, m_Speed = 1f;
        [EngineState] string m_ParsedLengths;
        [EngineState] Dictionary<string, float> m_Lengths;

        static Animator() { EngineLoop.FixedStepDone += Sweep; }

        public float speed { get { Sync(); return m_Speed; } set { Sync(); m_Speed = value; } }

        public void SetTrigger(string name) { Enter(name.EndsWith("Trigger") ? name.Substring(0, name.Length - "Trigger".Length) : name); }
        // A trigger takes effect at once here, so none is ever pending.
        public void ResetTrigger(string name) { }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Enter(stateName); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) { Enter(stateName); }
        public void Play(string stateName) { Enter(stateName); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Sync();
            float length = Length(m_State);
            return new AnimatorStateInfo(m_State, length > 0 ? m_Elapsed / length : 0, length);
        }

        void Enter(string state)
        {
            Sync();
            m_State = state;
            m_Elapsed = 0;
        }

        // Brings the clock up to now; an Animator that was off starts again from its default state.
        void Sync()
        {
            if (!m_Listed) { m_Listed = true; s_All.Add(this); }
            if (m_GameObject == null || !isActiveAndEnabled) { m_Running = false; return; }
            if (!m_Running) { m_Running = true; m_State = defaultState; m_Elapsed = 0; m_LastTime = Time.time; return; }
            m_Elapsed += (Time.time - m_LastTime) * m_Speed;
            m_LastTime = Time.time;
        }

        // After each fixed step: notices Animators that were turned off (and forgets those gone from the scene).
        static void Sweep()
        {
            for (int i = s_All.Count - 1; i >= 0; i--)
            {
                Animator a = s_All[i];
                if (a.m_Destroyed || a.m_GameObject == null || !a.m_GameObject.m_InScene) { a.m_Listed = false; s_All.RemoveAt(i); }
                else if (!a.isActiveAndEnabled) a.m_Running = false;
            }
        }

        float Length(string state)
        {
            if (m_Lengths == null || m_ParsedLengths != stateLengths)
            {
                m_ParsedLengths = stateLengths;
                m_Lengths = new Dictionary<string, float>();
                foreach (string part in (stateLengths ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] kv = part.Split(':');
                    m_Lengths[kv[0].Trim()] = float.Parse(kv[1], CultureInfo.InvariantCulture);
                }
            }
            return state != null && m_Lengths.TryGetValue(state, out float l) ? l : 1f;
        }
    }
}
