// Stand-in for the Unity engine (UnityEngine): Animator keeping a current state, bools and the last trigger.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state) { this.state = state; }

        // Matches the state's name, or its "Base Layer." full path.
        public bool IsName(string name) => state != null && (name == state || name == "Base Layer." + state);
    }

    public class Animator : Behaviour
    {
        // Host: the state the animator enters each time it is enabled or its object activated.
        public string entryState;
        string state;
        string lastTrigger;
        // Replaced, never changed in place, so a clone that shares it keeps its own values.
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        void OnEnable() { state = entryState; }

        public void Play(string stateName) { state = stateName; }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { state = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        public void SetBool(string name, bool value) { bools = new Dictionary<string, bool>(bools) { [name] = value }; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) { lastTrigger = name; }
    }
}
