// Stand-in for Unity (UnityEngine): ScriptableObject — data assets made in code, with Awake/OnEnable as Unity calls them.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        /// <summary>Its serialized fields are never null (as Unity's serializer leaves them); then Awake and OnEnable run.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Ser.FillNulls(so);
            Loop.Awaken(so);
            return so;
        }
    }
}
