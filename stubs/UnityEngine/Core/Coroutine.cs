// Stand-in for Unity: what a coroutine can yield (WaitForSeconds, WaitForEndOfFrame, AsyncOperation, Coroutine).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal object m_Wait;
        internal bool m_EndOfFrame;
        internal int m_Frame;      // frame of the yield (or, at end of frame, the frame to resume in)
        internal float m_Time;     // scaled time to resume at (WaitForSeconds)

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A scene load is done at the start of the first frame after it was asked for and allowed to activate.
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string m_Scene;
        internal readonly bool m_Additive;

        public AsyncOperation()
        {
            isDone = true;
            allowSceneActivation = true;
        }

        internal AsyncOperation(string scene, bool additive)
        {
            m_Scene = scene;
            m_Additive = additive;
            allowSceneActivation = true;
        }

        public bool isDone { get; internal set; }

        public bool allowSceneActivation { get; set; }
    }
}
