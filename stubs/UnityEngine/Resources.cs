// Stand-in for UnityEngine.Resources (the engine is not available here): loads src/Resources by
// path, case-insensitively and whatever the file's ending. Prefabs are JSON text files (see
// README): objects, children, tag, layer, transform and components with their fields, a reference
// field naming an object by its path in the prefab. A prefab gives a GameObject that is not in the
// scene; a PNG a Texture2D; a sound file an AudioClip; a text file a TextAsset; no file, null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static Dictionary<string, string> sFiles;
        private static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path.Replace('\\', '/').ToLowerInvariant();
            if (!sLoaded.TryGetValue(key, out Object asset))
            {
                asset = Files().TryGetValue(key, out string file) ? Read(file) : null;
                sLoaded[key] = asset;
            }
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        private static Dictionary<string, string> Files()
        {
            if (sFiles == null)
            {
                string root = Host.ResourcesPath;
                sFiles = new Dictionary<string, string>();
                foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                {
                    string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
                    string withoutEnding = Path.ChangeExtension(relative, null);
                    // Files that differ only in their ending map to one key and the last one
                    // listed wins, so a type passed to Load cannot choose between them as it can
                    // in the engine.
                    sFiles[withoutEnding.ToLowerInvariant()] = file;
                }
            }
            return sFiles;
        }

        private static Object Read(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab":
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }))
                    {
                        return Prefab.Build(name, doc.RootElement);
                    }
                case ".png":
                    return Texture2D.FromPng(name, File.ReadAllBytes(file));
                case ".wav":
                case ".ogg":
                case ".mp3":
                    // The sound file is not read, so the clip holds only its name, unlike the
                    // engine's, which holds the decoded audio.
                    return new AudioClip { name = name };
                // Any other ending gives a TextAsset of the file's text, an image such as .jpg
                // included, which the engine would import as a texture.
                default:
                    return new TextAsset { name = name, text = File.ReadAllText(file) };
            }
        }
    }

    /// <summary>Builds a prefab's object tree from its JSON text.</summary>
    internal static class Prefab
    {
        private static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        internal static GameObject Build(string name, JsonElement root)
        {
            List<Action> fieldSetters = new List<Action>();
            GameObject go = BuildObject(name, root, null, fieldSetters);
            fieldSetters.ForEach(set => set());
            return go;
        }

        private static GameObject BuildObject(string name, JsonElement node, GameObject root, List<Action> fieldSetters)
        {
            GameObject go = new GameObject(name, false);
            root = root ?? go;
            if (node.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (node.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(layer.GetString()) : layer.GetInt32();
            if (node.TryGetProperty("active", out JsonElement active)) go.activeSelfValue = active.GetBoolean();
            if (node.TryGetProperty("position", out JsonElement position)) go.transform.localPosition = (Vector3)Convert(position, typeof(Vector3), root);
            if (node.TryGetProperty("rotation", out JsonElement rotation)) go.transform.localEulerAngles = (Vector3)Convert(rotation, typeof(Vector3), root);
            if (node.TryGetProperty("scale", out JsonElement scale)) go.transform.localScale = (Vector3)Convert(scale, typeof(Vector3), root);
            if (node.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement description in components.EnumerateArray())
                {
                    Component component = go.AddRaw(FindType(description.GetProperty("type").GetString()));
                    GameObject prefabRoot = root;
                    fieldSetters.Add(() => SetMembers(component, description, prefabRoot));
                }
            }
            if (node.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    GameObject childObject = BuildObject(child.GetProperty("name").GetString(), child, root, fieldSetters);
                    childObject.transform.mParent = go.transform;
                    go.transform.children.Add(childObject.transform);
                }
            }
            return go;
        }

        private static Type FindType(string typeName)
        {
            if (!sTypes.TryGetValue(typeName, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
                sTypes[typeName] = type ?? throw new ArgumentException("Prefab component type not found: " + typeName);
            }
            return type;
        }

        private static void SetMembers(object target, JsonElement description, GameObject root)
        {
            foreach (JsonProperty member in description.EnumerateObject())
            {
                if (member.Name == "type")
                {
                    continue;
                }
                bool set = false;
                // Any field, private ones without SerializeField included, and any writable
                // property can be set here, and a name that matches none throws; the engine fills
                // only serialized fields and ignores data it has no field for.
                for (Type t = target.GetType(); t != null && !set; t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    FieldInfo field = t.GetField(member.Name, flags);
                    PropertyInfo property = t.GetProperty(member.Name, flags);
                    if (field != null)
                    {
                        field.SetValue(target, Convert(member.Value, field.FieldType, root));
                        set = true;
                    }
                    else if (property != null && property.CanWrite)
                    {
                        property.SetValue(target, Convert(member.Value, property.PropertyType, root));
                        set = true;
                    }
                }
                if (!set)
                {
                    throw new ArgumentException("Prefab field not found: " + target.GetType().Name + "." + member.Name);
                }
            }
        }

        private static object Convert(JsonElement value, Type type, GameObject root)
        {
            if (value.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(bool)) return value.GetBoolean();
            if (type == typeof(int)) return value.GetInt32();
            if (type == typeof(float)) return value.GetSingle();
            if (type == typeof(string)) return value.GetString();
            if (type.IsEnum) return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt32());
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
            {
                float[] v = value.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
                if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
                return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
            }
            if (type == typeof(GameObject)) return Resolve(root, value.GetString());
            if (typeof(Component).IsAssignableFrom(type)) return Resolve(root, value.GetString()).GetComponent(type);
            if (type.IsArray)
            {
                JsonElement[] items = value.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], type.GetElementType(), root), i);
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in value.EnumerateArray()) list.Add(Convert(item, type.GetGenericArguments()[0], root));
                return list;
            }
            object instance = Activator.CreateInstance(type);
            SetMembers(instance, value, root);
            return instance;
        }

        private static GameObject Resolve(GameObject root, string path)
        {
            Transform found = path == "." ? root.transform : root.transform.Find(path);
            if (found == null)
            {
                throw new ArgumentException("Prefab path not found: " + root.name + "/" + path);
            }
            return found.gameObject;
        }
    }
}
