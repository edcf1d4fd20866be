// Stand-in for Unity's serializer, as Instantiate and JsonUtility use it: public and [SerializeField] fields,
// not [NonSerialized] ones, of primitives, strings, enums, [Serializable] classes and structs, lists and arrays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class Serializer
    {
        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                chain.Insert(0, t);
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly
                    && !typeof(Delegate).IsAssignableFrom(f.FieldType));
        }

        /// <summary>Copies the serialized fields; references found in map point at their copies.</summary>
        public static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Fields(source.GetType()))
                field.SetValue(target, Copy(field.GetValue(source), map));
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out Object copy) ? copy : obj;
                case string _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(Copy(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                        newList.Add(Copy(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || !type.IsDefined(typeof(SerializableAttribute), false))
                return value;
            object result = New(type);
            CopyFields(value, result, map);
            return result;
        }

        public static JsonNode ToNode(object value, Type type)
        {
            // An object reference or a null becomes JSON null here, or an empty string for a
            // string field; Unity's JsonUtility writes a UnityEngine.Object field as an object
            // holding its instanceID instead.
            if (value == null || value is Object)
                return type == typeof(string) ? JsonValue.Create("") : null;
            switch (value)
            {
                case string text:
                    return JsonValue.Create(text);
                case bool flag:
                    return JsonValue.Create(flag);
                case float number:
                    return JsonValue.Create((decimal)number);
                case double number:
                    return JsonValue.Create((decimal)number);
            }
            if (type.IsEnum || type.IsPrimitive)
                return JsonValue.Create(Convert.ToInt64(value));
            if (value is IList list)
            {
                Type element = ElementType(type);
                var array = new JsonArray();
                foreach (object item in list)
                    array.Add(ToNode(item, element));
                return array;
            }
            var node = new JsonObject();
            foreach (FieldInfo field in Fields(type))
                node[field.Name] = ToNode(field.GetValue(value), field.FieldType);
            return node;
        }

        /// <summary>Fills the fields that the JSON names; the others keep their values.</summary>
        public static void Fill(object target, JsonObject node)
        {
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                if (node.TryGetPropertyValue(field.Name, out JsonNode value) && value != null)
                    field.SetValue(target, FromNode(value, field.FieldType, field.GetValue(target)));
            }
        }

        private static object FromNode(JsonNode node, Type type, object existing)
        {
            if (type == typeof(string))
                return node.GetValue<string>();
            if (type == typeof(bool))
                return node.GetValue<bool>();
            if (type.IsEnum)
                return Enum.ToObject(type, node.GetValue<long>());
            if (type.IsPrimitive)
                return Convert.ChangeType(node.GetValue<decimal>(), type, CultureInfo.InvariantCulture);
            if (node is JsonArray array)
            {
                Type element = ElementType(type);
                var items = array.Select(item => FromNode(item, element, null)).ToList();
                if (type.IsArray)
                {
                    var result = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        result.SetValue(items[i], i);
                    return result;
                }
                var list = (IList)Activator.CreateInstance(type);
                items.ForEach(item => list.Add(item));
                return list;
            }
            object target = existing ?? New(type);
            Fill(target, (JsonObject)node);
            return target;
        }

        public static object New(Type type)
        {
            bool constructible = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null;
            return constructible ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        private static Type ElementType(Type listType) => listType.IsArray ? listType.GetElementType() : listType.GetGenericArguments()[0];
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            return Serializer.ToNode(obj, obj.GetType()).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        /// <summary>
        /// This stub builds and fills any type, MonoBehaviour and ScriptableObject included,
        /// whereas Unity's JsonUtility.FromJson throws an ArgumentException for types derived from
        /// UnityEngine.Object.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            object target = Serializer.New(typeof(T));
            Serializer.Fill(target, (JsonObject)JsonNode.Parse(json));
            return (T)target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Serializer.Fill(objectToOverwrite, (JsonObject)JsonNode.Parse(json));
        }
    }
}
