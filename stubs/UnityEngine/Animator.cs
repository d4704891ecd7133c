// Stand-in for the Unity engine: Animator. Each state lasts one second; the controller's
// transitions are handed over by the scene as data (a parameter's value leads to a state).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HumanBodyBones
    {
        Hips = 0,
        Spine = 7,
        Chest = 8
    }

    public struct AnimatorStateInfo
    {
        private string m_Name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            m_Name = name;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; private set; }

        public bool IsName(string name) { return m_Name == name; }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// One transition of the controller: from any state, when the parameter has the value.
        /// </summary>
        [Serializable]
        public class Transition
        {
            public string parameter;
            public float value;
            public string state;
        }

        public List<Transition> transitions = new List<Transition>();
        private string m_State = string.Empty;
        [NonSerialized] private float m_StateTime;
        [NonSerialized] private Dictionary<string, float> m_Parameters = new Dictionary<string, float>();

        public void AddTransition(string parameter, float value, string state)
        {
            transitions.Add(new Transition { parameter = parameter, value = value, state = state });
        }

        public void Play(string stateName)
        {
            m_State = stateName;
            m_StateTime = 0;
        }

        public void SetInteger(string name, int value) { m_Parameters[name] = value; }

        public void SetFloat(string name, float value) { m_Parameters[name] = value; }

        public void SetBool(string name, bool value) { m_Parameters[name] = value ? 1 : 0; }

        public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out float value) ? value : 0; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_State, m_StateTime);
        }

        /// <summary>
        /// The object below the animator named after the bone.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones bone) { return transform.FindDeep(bone.ToString()); }

        internal override void EngineUpdate()
        {
            m_StateTime += Time.deltaTime;
            foreach (Transition t in transitions)
            {
                if (m_State != t.state && GetFloat(t.parameter) == t.value)
                {
                    Play(t.state);
                }
            }
        }
    }
}
