// Stand-in for Unity: legacy Animation with named states advanced each frame, and Animator's bools.
// Art is missing, so a clip the object lacks is a blank placeholder of one second, unless the object's clips
// were named with AddClip: then, as in Unity, a name it lacks gives no state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A reference to an engine-side object; true while it exists.
    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists)
        {
            return (object)exists != null;
        }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal string m_Name;
        internal bool m_Playing;

        public float length
        {
            get { return 1f; }
        }

        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
    }

    public sealed class Animation : Behaviour
    {
        List<AnimationState> m_States = new List<AnimationState>();
        bool m_Listed;

        public void AddClip(AnimationClip clip, string newName)
        {
            m_Listed = true;
            if (this[newName] == null)
                m_States.Add(new AnimationState { m_Name = newName });
        }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (s.m_Name == name)
                        return s;
                }
                if (m_Listed)
                    return null;
                AnimationState added = new AnimationState { m_Name = name };
                m_States.Add(added);
                return added;
            }
        }

        // Plays the default clip: the first state.
        public bool Play()
        {
            return m_States.Count > 0 && Play(m_States[0].m_Name);
        }

        // Stops the other states; a state already playing goes on from where it is.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
                return false;
            foreach (AnimationState s in m_States)
            {
                if (s != state)
                    Stop(s);
            }
            state.m_Playing = true;
            return true;
        }

        // Without blending, a cross-fade is a Play.
        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States)
                Stop(s);
        }

        static void Stop(AnimationState s)
        {
            s.m_Playing = false;
            s.time = 0f;
        }

        public void Rewind(string name)
        {
            this[name].time = 0f;
        }

        public bool IsPlaying(string name)
        {
            return this[name].m_Playing;
        }

        internal void Advance(float deltaTime)
        {
            foreach (AnimationState s in m_States)
            {
                if (!s.m_Playing)
                    continue;
                s.time += deltaTime * s.speed;
                // Played once: past its end (or before its start), it stops.
                if (s.time < 0f || s.time >= s.length)
                    Stop(s);
            }
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized]
        Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        public bool GetBool(string name)
        {
            bool v;
            m_Bools.TryGetValue(name, out v);
            return v;
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }
    }
}
