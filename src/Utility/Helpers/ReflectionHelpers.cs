/*
 * Reads and writes instance fields on game objects by name through reflection. Lookups are cached
 * by type and member name. Reads return zero when the target is null, the field is missing or the
 * field holds another type. Writes do nothing when the target is null or the field is not found.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace OutwardBasicChatCommands.Utility.Helpers
{
    /// <summary>
    /// Reflection helpers that resolve game fields by exact name.
    /// </summary>
    public static class ReflectionHelpers
    {
        /// <summary>
        /// Non-public members declared on a base class are not found with these flags, because
        /// reflection does not search base types for private members.
        /// </summary>
        private const BindingFlags InstanceMembers =
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        private static readonly Dictionary<string, FieldInfo> FieldCache = new Dictionary<string, FieldInfo>();
        private static readonly Dictionary<string, PropertyInfo> PropertyCache = new Dictionary<string, PropertyInfo>();

        public static FieldInfo GetField(System.Type type, string name)
        {
            // The key joins the type's full name and the member name, so equal names on different
            // types get separate cache entries.
            var key = type.FullName + "." + name;
            if (FieldCache.TryGetValue(key, out var cached)) return cached;

            var field = type.GetField(name, InstanceMembers);
            // A null result is cached too, so a missing field costs only one reflection lookup.
            FieldCache[key] = field;
            return field;
        }

        public static PropertyInfo GetProperty(System.Type type, string name)
        {
            var key = type.FullName + "." + name;
            if (PropertyCache.TryGetValue(key, out var cached)) return cached;

            var property = type.GetProperty(name, InstanceMembers);
            PropertyCache[key] = property;
            return property;
        }

        public static float ReadFloat(object target, string fieldName)
        {
            if (target == null) return 0f;
            var field = GetField(target.GetType(), fieldName);
            var value = field?.GetValue(target);
            // Only an exact float is accepted. A field of another numeric type, such as a double,
            // reads as 0 and is not converted.
            return value is float f ? f : 0f;
        }

        public static Vector2 ReadVector2(object target, string fieldName)
        {
            if (target == null) return Vector2.zero;
            var field = GetField(target.GetType(), fieldName);
            var value = field?.GetValue(target);
            return value is Vector2 v ? v : Vector2.zero;
        }

        public static Vector3 ReadVector3(object target, string fieldName)
        {
            if (target == null) return Vector3.zero;
            var field = GetField(target.GetType(), fieldName);
            var value = field?.GetValue(target);
            return value is Vector3 v ? v : Vector3.zero;
        }

        public static void WriteVector2(object target, string fieldName, Vector2 value)
        {
            if (target == null) return;
            // If the field exists but its type does not accept the value, SetValue throws instead
            // of failing silently.
            GetField(target.GetType(), fieldName)?.SetValue(target, value);
        }

        public static void WriteVector3(object target, string fieldName, Vector3 value)
        {
            if (target == null) return;
            GetField(target.GetType(), fieldName)?.SetValue(target, value);
        }
    }
}
