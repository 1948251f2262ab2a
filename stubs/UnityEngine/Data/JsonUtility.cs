// Stand-in for UnityEngine (Unity engine): JsonUtility, with Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static partial class JsonUtility
    {
        private const int MaxDepth = 10;

        private static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            Type type = obj.GetType();
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            using (JsonTextWriter writer = new JsonTextWriter(text))
            {
                WriteFields(writer, obj, type, 0);
            }
            return text.ToString();
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            JObject root = ParseObject(json);
            // A T derived from Object, such as a MonoBehaviour, is still created and filled in
            // this stub; Unity throws an ArgumentException because it cannot deserialize JSON into
            // new instances of such types.
            return (T)Populate(root, CreateInstance(typeof(T)), typeof(T), 0);
        }

        private static bool IsLeaf(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string);
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsArrayOrList(Type t)
        {
            return (t.IsArray && t.GetArrayRank() == 1) || IsList(t);
        }

        private static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        }

        private static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (IsLeaf(t))
            {
                return t != typeof(IntPtr) && t != typeof(UIntPtr);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray || IsList(t))
            {
                return allowCollection && IsArrayOrList(t) && IsSerializableType(ElementType(t), false);
            }
            return IsSerializableCompound(t);
        }

        private static bool IsSerializableCompound(Type t)
        {
            if (t.IsAbstract || t.IsInterface || t.IsPointer || t.IsByRef || t.ContainsGenericParameters)
            {
                return false;
            }
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(IDictionary).IsAssignableFrom(t) || typeof(IEnumerable).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.Assembly == typeof(object).Assembly || Nullable.GetUnderlyingType(t) != null || t == typeof(decimal))
            {
                return false;
            }
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            return fieldCache.GetOrAdd(type, CollectFields);
        }

        private static FieldInfo[] CollectFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            HashSet<string> names = new HashSet<string>();
            foreach (Type t in chain)
            {
                // The engine's own object classes (MonoBehaviour, ScriptableObject...) hold no serialized data here.
                if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly)
                {
                    continue;
                }
                if (t != type && !typeof(Object).IsAssignableFrom(t) && (t.Attributes & TypeAttributes.Serializable) == 0)
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    {
                        continue;
                    }
                    if (!IsSerializableType(f.FieldType, true) || !names.Add(f.Name))
                    {
                        continue;
                    }
                    fields.Add(f);
                }
            }
            return fields.ToArray();
        }

        private static object CreateInstance(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        private static void WriteFields(JsonWriter writer, object obj, Type type, int depth)
        {
            writer.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo f in SerializedFields(type))
                {
                    writer.WritePropertyName(f.Name);
                    WriteValue(writer, f.GetValue(obj), f.FieldType, depth + 1);
                }
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(JsonWriter writer, object value, Type type, int depth)
        {
            if (type == typeof(string))
            {
                writer.WriteValue((string)value ?? "");
            }
            else if (type.IsEnum)
            {
                writer.WriteValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (type == typeof(bool))
            {
                writer.WriteValue((bool)value);
            }
            else if (type == typeof(float))
            {
                writer.WriteValue((float)value);
            }
            else if (type == typeof(double))
            {
                writer.WriteValue((double)value);
            }
            else if (type == typeof(ulong))
            {
                writer.WriteValue((ulong)value);
            }
            else if (type == typeof(char))
            {
                writer.WriteValue((long)(char)value);
            }
            else if (type.IsPrimitive)
            {
                writer.WriteValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                Object reference = value as Object;
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(reference ? reference.GetInstanceID() : 0);
                writer.WriteEndObject();
            }
            else if (IsArrayOrList(type))
            {
                Type element = ElementType(type);
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(writer, item, element, depth);
                    }
                }
                writer.WriteEndArray();
            }
            else
            {
                if (value == null)
                {
                    value = depth <= MaxDepth ? CreateInstance(type) : null;
                }
                if (value == null)
                {
                    writer.WriteStartObject();
                    writer.WriteEndObject();
                }
                else
                {
                    WriteFields(writer, value, type, depth);
                }
            }
        }

        private static JObject ParseObject(string json)
        {
            JToken token;
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    token = JToken.ReadFrom(reader);
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            JObject root = token as JObject;
            if (root == null)
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            return root;
        }

        private static object Populate(JObject json, object target, Type type, int depth)
        {
            if (depth > MaxDepth)
            {
                return target;
            }
            foreach (FieldInfo f in SerializedFields(type))
            {
                JToken token;
                if (!json.TryGetValue(f.Name, out token))
                {
                    continue;
                }
                object current = f.GetValue(target);
                object value;
                if (TryRead(token, f.FieldType, current, depth + 1, out value))
                {
                    f.SetValue(target, value);
                }
            }
            return target;
        }

        private static bool TryRead(JToken token, Type type, object current, int depth, out object value)
        {
            value = current;
            switch (token.Type)
            {
                case JTokenType.Integer:
                case JTokenType.Float:
                    if (type.IsEnum)
                    {
                        value = Enum.ToObject(type, token.Type == JTokenType.Integer ? token.Value<long>() : (long)token.Value<double>());
                        return true;
                    }
                    if (type == typeof(char))
                    {
                        value = (char)token.Value<long>();
                        return true;
                    }
                    if (type.IsPrimitive && type != typeof(bool))
                    {
                        try
                        {
                            object number = ((JValue)token).Value;
                            value = Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
                            return true;
                        }
                        catch (Exception e) when (e is OverflowException || e is InvalidCastException || e is FormatException)
                        {
                            return false;
                        }
                    }
                    return false;
                case JTokenType.Boolean:
                    if (type == typeof(bool))
                    {
                        value = token.Value<bool>();
                        return true;
                    }
                    return false;
                case JTokenType.String:
                    if (type == typeof(string))
                    {
                        value = token.Value<string>();
                        return true;
                    }
                    if (type == typeof(float) || type == typeof(double))
                    {
                        // Unity writes the special values as strings.
                        double special;
                        if (double.TryParse(token.Value<string>(), NumberStyles.Float, CultureInfo.InvariantCulture, out special))
                        {
                            value = Convert.ChangeType(special, type, CultureInfo.InvariantCulture);
                            return true;
                        }
                    }
                    return false;
                case JTokenType.Array:
                    if (!IsArrayOrList(type))
                    {
                        return false;
                    }
                    Type element = ElementType(type);
                    IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    foreach (JToken item in (JArray)token)
                    {
                        object read;
                        if (!TryRead(item, element, null, depth, out read))
                        {
                            read = element.IsValueType ? Activator.CreateInstance(element) : NewElement(element, depth);
                        }
                        items.Add(read);
                    }
                    if (type.IsArray)
                    {
                        Array array = Array.CreateInstance(element, items.Count);
                        items.CopyTo(array, 0);
                        value = array;
                    }
                    else
                    {
                        value = items;
                    }
                    return true;
                case JTokenType.Object:
                    if (IsLeaf(type) || IsArrayOrList(type) || typeof(Object).IsAssignableFrom(type))
                    {
                        // Engine object references cannot be resolved from an instance id: the field keeps its value.
                        return false;
                    }
                    object target = current ?? CreateInstance(type);
                    value = Populate((JObject)token, target, type, depth);
                    return true;
                default:
                    return false;
            }
        }

        private static object NewElement(Type element, int depth)
        {
            if (element == typeof(string))
            {
                return "";
            }
            if (IsLeaf(element) || IsArrayOrList(element) || typeof(Object).IsAssignableFrom(element) || depth > MaxDepth)
            {
                return null;
            }
            return CreateInstance(element);
        }
    }
}
