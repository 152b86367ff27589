// Stand-in for Unity's animation types (Animator, AnimatorStateInfo, Animation, AnimationClip, RuntimeAnimatorController,
// AnimatorOverrideController): own code, written from the documented behaviour. No pose is animated: the animator keeps which
// state was asked for and how far through its clip it is.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; internal set; } = 1f;
        /// <summary>Makes a clip of the given name and length, as the host does for its animation assets.</summary>
    }

    /// <summary>An animator controller asset: the clips its states play (the first is the default state's).</summary>
    public class RuntimeAnimatorController : Object
    {
        readonly AnimationClip[] clips;
        public RuntimeAnimatorController(params AnimationClip[] clips) { this.clips = clips ?? new AnimationClip[0]; }
        public virtual AnimationClip[] animationClips => (AnimationClip[])clips.Clone();
    }

    /// <summary>A controller that plays another controller's states with some clips swapped for others.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<AnimationClip, AnimationClip> overrides = new Dictionary<AnimationClip, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

        /// <summary>The clips the states will play: the original controller's, each replaced by its override if it has one.</summary>
        public override AnimationClip[] animationClips
        {
            get
            {
                AnimationClip[] list = runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : new AnimationClip[0];
                for (int i = 0; i < list.Length; i++)
                    if (list[i] != null && overrides.TryGetValue(list[i], out AnimationClip o) && o != null) list[i] = o;
                return list;
            }
        }

        /// <summary>Each pair maps an original clip to the clip to play instead (null removes the override).</summary>
        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> pairs)
        {
            foreach (var pair in pairs)
            {
                if (pair.Key == null) continue;
                if (pair.Value == null) overrides.Remove(pair.Key);
                else overrides[pair.Key] = pair.Value;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>Time in the state over the clip's length: the integer part counts loops.</summary>
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
    }

    /// <summary>Plays its controller's states: keeps the state asked for and the game time spent in it while enabled.</summary>
    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        /// <summary>The state last asked for by Play (null: the controller's default state).</summary>
        [NonSerialized] public string CurrentState;
        [NonSerialized] float stateTime;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; stateTime = 0f; CurrentState = null; }
        }

        /// <summary>Starts the named state from its beginning.</summary>
        public void Play(string stateName) => Play(stateName, -1, 0f);

        /// <summary>Starts the named state at the given fraction of its clip (the stand-in has one layer).</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            CurrentState = stateName;
            stateTime = normalizedTime * (CurrentClip()?.length ?? 1f);
        }

        /// <summary>Leaves the recorder's playback mode; the stand-in never records, so there is nothing to leave.</summary>
        public void StopPlayback() { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = CurrentClip()?.length ?? 1f;
            return new AnimatorStateInfo { length = length, normalizedTime = length > 0f ? stateTime / length : 0f };
        }

        AnimationClip CurrentClip()
        {
            AnimationClip[] clips = controller != null ? controller.animationClips : new AnimationClip[0];
            if (clips.Length == 0) return null;
            if (CurrentState != null)
                foreach (AnimationClip c in clips)
                    if (c != null && c.name == CurrentState) return c;
            return clips[0];
        }

        // Enabling an animator starts it again from its default state, as Unity does.
        void OnEnable() { stateTime = 0f; CurrentState = null; }
        void Update() { stateTime += Time.deltaTime * speed; }
    }

    /// <summary>The legacy animation component (the game only holds a reference to one).</summary>
    public class Animation : Behaviour
    {
    }
}
