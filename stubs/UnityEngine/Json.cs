// Stand-in for UnityEngine.JsonUtility: public fields and [SerializeField] fields, as Unity's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static IEnumerable<FieldInfo> Fields(Type type) =>
            type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            var values = Fields(obj.GetType()).ToDictionary(f => f.Name, f => f.GetValue(obj));
            // Nested values go through System.Text.Json defaults, which skip fields; Unity writes
            // their serialized fields too.
            return JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json)
        {
            var obj = Activator.CreateInstance<T>();
            using var doc = JsonDocument.Parse(json);
            foreach (var f in Fields(typeof(T)))
                if (doc.RootElement.TryGetProperty(f.Name, out var value))
                    f.SetValue(obj, value.Deserialize(f.FieldType));
            return obj;
        }
    }
}
