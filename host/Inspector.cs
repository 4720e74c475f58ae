using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The editor's inspector, for the `menu &lt;object&gt; &lt;item&gt;` input line: runs an item of a [ContextMenu] (by its text
    /// or its method's name) on a scene object (named by its name, the end of its path or a component's type) or on a data
    /// asset (by its name), or an asset's public method that takes no arguments. A failure is logged as an error.
    /// </summary>
    public static class Inspector
    {
        const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static string Run(string line)
        {
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2)
                return "Usage: menu <object> <item>";
            string item = words[1].Trim();
            foreach (var target in Targets(words[0]))
            {
                bool asset = target is ScriptableObject;
                var method = target.GetType().GetMethods(Methods).FirstOrDefault(m => m.GetParameters().Length == 0
                    && (m.GetCustomAttributes<ContextMenu>().Any(c => c.menuItem.Equals(item, StringComparison.OrdinalIgnoreCase))
                        || m.Name.Equals(item, StringComparison.OrdinalIgnoreCase) && (m.IsDefined(typeof(ContextMenu)) || asset && m.IsPublic)));
                if (method == null)
                    continue;
                string call = $"{target.name}.{method.Name}";
                try
                {
                    method.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError($"{call} failed: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
                    return null;
                }
                Debug.Log("Ran " + call);
                return null;
            }
            return $"No object or asset '{words[0]}' with the menu item '{item}'.";
        }

        /// <summary>The scene's components on objects of that name, path end or type (active ones first), then the assets of that name or type.</summary>
        static UnityEngine.Object[] Targets(string name)
        {
            var components = StandIn.AllGameObjects.OrderBy(g => g.activeInHierarchy ? 0 : 1).SelectMany(g => g.GetComponents<MonoBehaviour>()
                .Where(c => c && (g.name == name || Path(g.transform).EndsWith("/" + name.Trim('/')) || c.GetType().Name == name)));
            var assets = UnityEngine.Resources.FindObjectsOfTypeAll(typeof(ScriptableObject)).Where(a => a.name == name || a.GetType().Name == name);
            return components.Concat(assets).ToArray();
        }

        static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
