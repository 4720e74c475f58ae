// Stand-in for Unity's render pipelines (UnityEngine.Rendering, .Rendering.Universal, .Experimental.Rendering.Universal): volumes, post effects, sorting groups, 2D lights — values kept, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class VolumeParameter<T>
    {
        protected T m_Value;
        public bool overrideState;
        public VolumeParameter(T value, bool overrideState = false) { m_Value = value; this.overrideState = overrideState; }
        public virtual T value { get => m_Value; set => m_Value = value; }
    }

    public class ClampedFloatParameter : VolumeParameter<float>
    {
        public float min, max;
        public ClampedFloatParameter(float value, float min, float max, bool overrideState = false) : base(value, overrideState) { this.min = min; this.max = max; }
        public override float value { get => m_Value; set => m_Value = Mathf.Clamp(value, min, max); }
    }

    public class VolumeComponent : ScriptableObject
    {
    }

    public sealed class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        /// <summary>
        /// This stub ignores the overrides flag and adds a second component of a type already
        /// present, whereas Unity throws for a duplicate and sets every parameter's override to the
        /// flag.
        /// </summary>
        public T Add<T>(bool overrides = false) where T : VolumeComponent
        {
            T component = CreateInstance<T>();
            components.Add(component);
            return component;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent c in components)
                if (c is T t) { component = t; return true; }
            component = null;
            return false;
        }
    }

    public class Volume : MonoBehaviour
    {
        public VolumeProfile profile { get; set; }
        public float weight { get; set; } = 1f;
    }

    public sealed class SortingGroup : Behaviour
    {
    }
}

namespace UnityEngine.Rendering.Universal
{
    public sealed class ColorAdjustments : VolumeComponent
    {
        public ClampedFloatParameter saturation = new ClampedFloatParameter(0f, -100f, 100f);
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public sealed class Light2D : MonoBehaviour
    {
        public float intensity { get; set; } = 1f;
        public float pointLightOuterRadius { get; set; } = 1f;
    }
}
