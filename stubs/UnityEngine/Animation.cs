// Stand-in for UnityEngine's Animator and legacy Animation (the engine is not available here).
// Animator keeps its bool parameters; no controller is loaded, so the current state's hash is 0.
// Animation plays a clip over the frames and sends each event's function to its object once the
// event's time is passed; a state's speed scales that, and 0 holds it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int nameHash;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        private Dictionary<string, bool> mBools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { mBools[name] = value; }

        public bool GetBool(string name) { return mBools.TryGetValue(name, out bool value) && value; }

        internal IEnumerable<string> TrueBools()
        {
            foreach (KeyValuePair<string, bool> pair in mBools)
            {
                if (pair.Value)
                {
                    yield return pair.Key;
                }
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }

        /// <summary>A stable hash of the name (FNV-1a), never 0.</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return hash == 0 ? 1 : (int)hash;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
            length = Math.Max(length, evt.time);
        }
    }

    public class AnimationState
    {
        public float speed = 1f;
        public float time;
        public string name;
        public AnimationClip clip;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        [NonSerialized] private AnimationState mState;
        [NonSerialized] private bool mPlaying;

        private AnimationState State
        {
            get
            {
                if (mState == null || mState.clip != clip)
                {
                    mState = new AnimationState { clip = clip, name = clip == null ? "" : clip.name };
                }
                return mState;
            }
        }

        public bool isPlaying { get { return mPlaying; } }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            State.time = 0f;
            mPlaying = true;
            Fire(-1f, 0f);
            return true;
        }

        public void Stop()
        {
            mPlaying = false;
            State.time = 0f;
        }

        private void Update()
        {
            if (!mPlaying)
            {
                return;
            }
            AnimationState state = State;
            float before = state.time;
            state.time += Time.deltaTime * state.speed;
            Fire(before, state.time);
            if (state.time >= clip.length)
            {
                mPlaying = false;
            }
        }

        /// <summary>Sends the events whose time is in (after, upTo].</summary>
        private void Fire(float after, float upTo)
        {
            foreach (AnimationEvent evt in clip.events.ToArray())
            {
                if (evt.time > after && evt.time <= upTo && mPlaying)
                {
                    gameObject.SendMessage(evt.functionName);
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return (clip == null ? new AnimationState[0] : new[] { State }).GetEnumerator();
        }
    }
}
