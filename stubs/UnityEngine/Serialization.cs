// Stand-in for Unity's serializer: which fields are serialized, the rule that serialized lists,
// arrays and [Serializable] classes are never null, JsonUtility (handed on to Newtonsoft.Json with
// Unity's field rules), and Resources.LoadAll over the JSON assets beside the build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// Header, Tooltip and AddComponentMenu drop their text here, while Unity keeps it for the
    /// inspector and menus.
    /// </summary>
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : Attribute { }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }

    internal static class Serialization
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        /// <summary>Unity's rule for a script's field: public or [SerializeField], not static, const or [NonSerialized].</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (IsEngineType(t) && (t == typeof(Object) || typeof(Component).IsAssignableFrom(t) && !t.IsSubclassOf(typeof(MonoBehaviour)) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject)))
                    continue;
                // The field's type is never checked. A public Dictionary or another type Unity
                // cannot serialize is still listed, so ToJson writes it and PopulateObject reads
                // it, where Unity leaves it out.
                foreach (var f in t.GetFields(All))
                    if (!f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || IsEngineType(t) && !f.Name.StartsWith("<")))
                        yield return f;
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && t.IsSerializable && !t.IsAbstract;
        }

        internal static void FillNulls(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in SerializedFields(obj.GetType()))
            {
                var t = f.FieldType;
                var value = f.GetValue(obj);
                if (value == null)
                {
                    if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                    else if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null) value = Activator.CreateInstance(t);
                    else continue;
                    f.SetValue(obj, value);
                }
                if (IsSerializableClass(t) && !(value is IEnumerable))
                    FillNulls(value, depth + 1);
            }
        }

        /// <summary>Instantiate's copy: serialized values, references into the copied hierarchy remapped.</summary>
        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            var serialized = new HashSet<FieldInfo>(SerializedFields(from.GetType()));
            for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    if (f.IsNotSerialized || f.IsStatic) continue;
                    if (!IsEngineType(t) && !serialized.Contains(f)) continue;
                    var v = f.GetValue(from);
                    // A copied event starts with no listeners, so listeners wired in the scene are
                    // lost too. Unity's Instantiate keeps persistent listeners and drops only
                    // those added at runtime.
                    if (v is Events.UnityEventBase) v = Activator.CreateInstance(v.GetType());
                    else if (v is Delegate || v is Coroutine) continue;
                    else v = CopyValue(v, map);
                    f.SetValue(to, v);
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in l) list.Add(CopyValue(item, map));
                    return list;
            }
            if (!IsSerializableClass(v.GetType())) return v;
            var copy = RuntimeHelpers.GetUninitializedObject(v.GetType());
            CopyFields(v, copy, map);
            return copy;
        }

        /// <summary>Newtonsoft.Json set up with Unity's field rules; objects without a parameterless
        /// constructor are made uninitialized, and asset references are written and read as names.</summary>
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new AssetReferenceConverter() },
        };

        sealed class UnityResolver : DefaultContractResolver
        {
            /// <summary>Unity writes a [Serializable] class by its fields even when it is enumerable.</summary>
            protected override JsonContract CreateContract(Type objectType)
            {
                bool list = objectType.IsArray || objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(List<>);
                return !list && IsSerializableClass(objectType) && typeof(IEnumerable).IsAssignableFrom(objectType)
                    ? CreateObjectContract(objectType) : base.CreateContract(objectType);
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType) { return SerializedFields(objectType).Cast<MemberInfo>().ToList(); }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    c.DefaultCreatorNonPublic = false;
                }
                return c;
            }
        }

        sealed class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t); }
            public override void WriteJson(JsonWriter w, object value, JsonSerializer s) { w.WriteValue(((Object)value)?.name); }
            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
            {
                return r.TokenType == JsonToken.String ? Resources.Named(t, (string)r.Value) : null;
            }
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, Serialization.Settings); }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, Serialization.Settings);
            Serialization.FillNulls(objectToOverwrite);
        }
    }

    /// <summary>Assets are the files Resources/&lt;TypeName&gt;.json beside the build: an array of objects,
    /// each with its "name". A reference to another asset is that asset's name; a sprite or prefab
    /// that is no asset is a blank placeholder of that name.</summary>
    public static class Resources
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        static List<ScriptableObject> assets;

        /// <summary>
        /// The path is ignored, and every loaded asset of type T is returned. Unity loads only from
        /// that folder under Resources.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            Load();
            return assets.OfType<T>().ToArray();
        }

        internal static Object Named(Type type, string name)
        {
            Load();
            var found = assets.FirstOrDefault(a => a.name == name && type.IsInstanceOfType(a));
            if (found != null) return found;
            if (type == typeof(GameObject)) return new GameObject(name, true);
            return typeof(ScriptableObject).IsAssignableFrom(type) ? null : new Sprite { name = name };
        }

        static void Load()
        {
            if (assets != null) return;
            assets = new List<ScriptableObject>();
            var files = new List<(JObject json, ScriptableObject asset)>();
            foreach (var file in Directory.GetFiles(Folder, "*.json"))
            {
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(Path.GetFileNameWithoutExtension(file))).FirstOrDefault(t => t != null);
                if (type == null || !type.IsSubclassOf(typeof(ScriptableObject))) continue;
                foreach (JObject json in JArray.Parse(File.ReadAllText(file)))
                {
                    var asset = ScriptableObject.CreateInstance(type);
                    asset.name = (string)json["name"];
                    assets.Add(asset);
                    files.Add((json, asset));
                }
            }
            foreach (var (json, asset) in files)
            {
                json.Remove("name");
                JsonConvert.PopulateObject(json.ToString(), asset, Serialization.Settings);
                Serialization.FillNulls(asset);
            }
            foreach (var (_, asset) in files)
            {
                // OnValidate runs here each time the assets load. Unity calls it only in the
                // editor, never in a player.
                Engine.Send(asset, "OnEnable");
                Engine.Send(asset, "OnValidate");
            }
        }
    }
}
