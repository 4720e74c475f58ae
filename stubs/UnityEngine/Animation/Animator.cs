// Stand-in for Unity (UnityEngine): Animator, AnimatorStateInfo, animator controllers, AnimationClip — state and parameters kept, nothing animated.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public virtual AnimationClip[] animationClips { get; set; } = new AnimationClip[0];

        /// <summary>The clip a state plays: the clip named as the state.</summary>
        internal virtual AnimationClip ClipForState(string state)
        {
            foreach (AnimationClip c in animationClips) if (c != null && c.name == state) return c;
            return null;
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

        /// <summary>The clip that replaces the controller's clip of this name (the original when none does).</summary>
        public AnimationClip this[string name]
        {
            get => overrides.TryGetValue(name, out AnimationClip c) && c != null ? c : Original(name);
            set => overrides[name] = value;
        }

        AnimationClip Original(string name) => runtimeAnimatorController?.ClipForState(name);

        public override AnimationClip[] animationClips
        {
            get
            {
                var list = new List<AnimationClip>();
                if (runtimeAnimatorController != null)
                    foreach (AnimationClip c in runtimeAnimatorController.animationClips) list.Add(c != null ? this[c.name] : null);
                return list.ToArray();
            }
        }

        internal override AnimationClip ClipForState(string state)
        {
            AnimationClip original = Original(state);
            return original != null ? this[original.name] : null;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name) => name == stateName || name == "Base Layer." + stateName;
    }

    /// <summary>
    /// Keeps parameters and the state last played. A state's time runs with game time times speed from
    /// when it was played; its length is its clip's (1 second when it has none). What a clip does to the scene (e.g. switch
    /// a panel on) the host says per trigger or state with StandIn.OnAnimator; it runs when that trigger is set or state played.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        internal readonly Dictionary<int, System.Action> clipEffects = new Dictionary<int, System.Action>();
        RuntimeAnimatorController controller;
        string state = "";
        float stateTime, stamp = Time.time, rate = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get => controller; set { controller = value; Rebind(); } }
        public float speed { get => rate; set { Advance(); rate = value; } }

        public static int StringToHash(string name) => (int)Crc32.Of(Encoding.UTF8.GetBytes(name));

        float Advance()
        {
            stateTime += (Time.time - stamp) * rate;
            stamp = Time.time;
            return stateTime;
        }

        float StateLength() => controller?.ClipForState(state)?.length ?? 1f;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            state = stateName;
            stamp = Time.time;
            stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * StateLength();
            RunClip(StringToHash(stateName));
        }

        void RunClip(int id)
        {
            if (clipEffects.TryGetValue(id, out System.Action effect))
                effect();
        }

        public void ForceStateNormalizedTime(float normalizedTime) => Play(state, 0, normalizedTime);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = StateLength();
            return new AnimatorStateInfo { stateName = state, length = length, normalizedTime = length > 0f ? Advance() / length : 0f };
        }

        public void Rebind()
        {
            parameters.Clear();
            Play("");
        }

        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => parameters[id] = value;
        public void SetFloat(string name, float value) => parameters[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => parameters[id] = value;
        public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => parameters[id] = value;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id)
        {
            parameters[id] = true;
            RunClip(id);
        }
        public void ResetTrigger(string name) => parameters[StringToHash(name)] = false;
        public void ResetTrigger(int id) => parameters[id] = false;
    }
}
