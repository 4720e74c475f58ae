// Stand-in for Opencoding's debug console command system (Opencoding.CommandHandlerSystem): [CommandHandler] methods run from typed lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Opencoding.CommandHandlerSystem
{
    /// <summary>Marks a method as a console command named after the method.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandHandlerAttribute : Attribute { }

    public static class CommandHandlers
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Commands by lower-case name: the object (null for static methods) and the method.</summary>
        static readonly Dictionary<string, (object target, MethodInfo method)> commands = new Dictionary<string, (object, MethodInfo)>();

        /// <summary>Makes the object's [CommandHandler] instance methods commands.</summary>
        public static void RegisterCommandHandlers(object obj) => Register(obj.GetType(), obj, BindingFlags.Instance);

        /// <summary>Makes the type's [CommandHandler] static methods commands.</summary>
        public static void RegisterCommandHandlers(Type type) => Register(type, null, BindingFlags.Static);

        public static void UnregisterCommandHandlers(object obj) => Unregister(obj);

        public static void UnregisterCommandHandlers(Type type) => Unregister(type);

        static void Register(Type type, object target, BindingFlags flags)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var method in t.GetMethods(Any | flags))
                {
                    if (method.IsDefined(typeof(CommandHandlerAttribute), false))
                        commands[method.Name.ToLowerInvariant()] = (target, method);
                }
            }
        }

        static void Unregister(object key)
        {
            foreach (var name in commands.Where(c => key is Type type ? c.Value.target == null && c.Value.method.DeclaringType.IsAssignableFrom(type)
                                                                      : ReferenceEquals(c.Value.target, key)).Select(c => c.Key).ToList())
                commands.Remove(name);
        }

        /// <summary>
        /// Runs a typed line `Name arg1 "arg two" ...`: the command of that name (any case) with the arguments converted to
        /// its parameter types (numbers, bools, enums by name or number, strings); trailing optional parameters may be left
        /// out. `help` lists the commands. Returns the report, also written to the console and the Unity log (as an error when the
        /// command threw).
        /// </summary>
        public static string Execute(string line)
        {
            string report;
            bool failed = false;
            var words = Split(line);
            if (words.Count == 0)
                report = "No command given.";
            else if (words[0].Equals("help", StringComparison.OrdinalIgnoreCase))
                report = "Commands:" + string.Concat(commands.Values.OrderBy(c => c.method.Name).Select(c => "\n  " + Signature(c.method)));
            else if (!commands.TryGetValue(words[0].ToLowerInvariant(), out var command))
                report = $"Unknown command '{words[0]}'. Type help for the list.";
            else
                report = Run(command.target, command.method, words.Skip(1).ToList(), out failed);
            Console.Out.WriteLine(report);
            if (failed)
                UnityEngine.Debug.LogError(report);
            else
                UnityEngine.Debug.Log(report);
            return report;
        }

        static string Run(object target, MethodInfo method, List<string> words, out bool failed)
        {
            failed = false;
            var parameters = method.GetParameters();
            if (words.Count > parameters.Length || words.Count < parameters.Count(p => !p.IsOptional))
                return $"Wrong number of arguments. Usage: {Signature(method)}";
            var args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i >= words.Count)
                    args[i] = parameters[i].DefaultValue;
                else if (!TryConvert(words[i], parameters[i].ParameterType, out args[i]))
                    return $"'{words[i]}' is not a {parameters[i].ParameterType.Name} for {parameters[i].Name}. Usage: {Signature(method)}";
            }
            string call = $"{method.Name}({string.Join(", ", args.Select(a => a is string ? $"\"{a}\"" : Convert.ToString(a, CultureInfo.InvariantCulture)))})";
            try
            {
                object result = method.Invoke(target, args);
                return method.ReturnType == typeof(void) ? $"Ran {call}" : $"Ran {call} = {Convert.ToString(result, CultureInfo.InvariantCulture)}";
            }
            catch (TargetInvocationException e)
            {
                failed = true;
                return $"{call} failed: {e.InnerException.GetType().Name}: {e.InnerException.Message}";
            }
        }

        static bool TryConvert(string word, Type type, out object value)
        {
            value = null;
            var culture = CultureInfo.InvariantCulture;
            if (type == typeof(string))
                value = word;
            else if (type.IsEnum)
            {
                if (Enum.TryParse(type, word, true, out var e) && (!long.TryParse(word, out _) || Enum.IsDefined(type, e)))
                    value = e;
            }
            else if (type == typeof(bool))
            {
                if (bool.TryParse(word, out bool b))
                    value = b;
                else if (word == "1" || word == "0")
                    value = word == "1";
            }
            else if (type == typeof(int) && int.TryParse(word, NumberStyles.Integer, culture, out int i))
                value = i;
            else if (type == typeof(float) && float.TryParse(word, NumberStyles.Float, culture, out float f))
                value = f;
            return value != null;
        }

        /// <summary>Words split at spaces; a quoted word may hold spaces.</summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line ?? string.Empty)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any)
                        words.Add(word.ToString());
                    word.Clear();
                    any = false;
                }
                else
                {
                    word.Append(c);
                    any = true;
                }
            }
            if (any)
                words.Add(word.ToString());
            return words;
        }

        static string Signature(MethodInfo method)
            => method.Name + string.Concat(method.GetParameters().Select(p => p.IsOptional ? $" [{p.ParameterType.Name} {p.Name}]" : $" <{p.ParameterType.Name} {p.Name}>"));
    }
}
