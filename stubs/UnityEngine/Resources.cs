// Stand-in for the Unity engine's Resources: loads prefabs (plain JSON), sprites and sound clips
// from the Resources folder beside the assemblies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// The same object again for the same path; null when the file is missing. A prefab is
        /// neither awake nor in the scene: only its Instantiate copies are.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            Object found;
            if (!loaded.TryGetValue(key, out found))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                if (systemTypeInstance == typeof(GameObject))
                {
                    if (File.Exists(file + ".json"))
                    {
                        found = Build(JsonDocument.Parse(File.ReadAllText(file + ".json")).RootElement);
                    }
                }
                else if (File.Exists(file + (systemTypeInstance == typeof(Sprite) ? ".png" : ".wav")))
                {
                    found = (Object)Activator.CreateInstance(systemTypeInstance);
                    found.name = Path.GetFileName(path);
                }
                loaded[key] = found;
            }
            return found;
        }

        static GameObject Build(JsonElement prefab)
        {
            GameObject go = new GameObject(prefab.GetProperty("name").GetString());
            JsonElement value;
            if (prefab.TryGetProperty("active", out value))
            {
                go.activeSelf = value.GetBoolean();
            }
            if (prefab.TryGetProperty("pos", out value))
            {
                go.transform.localPosition = new Vector3(value[0].GetSingle(), value[1].GetSingle());
            }
            if (prefab.TryGetProperty("size", out value))
            {
                ((RectTransform)go.transform).sizeDelta = new Vector2(value[0].GetSingle(), value[1].GetSingle());
            }
            if (prefab.TryGetProperty("components", out value))
            {
                foreach (JsonProperty component in value.EnumerateObject())
                {
                    Component target = (Component)Activator.CreateInstance(FindType(component.Name));
                    foreach (JsonProperty field in component.Value.EnumerateObject())
                    {
                        FieldInfo info = target.GetType().GetField(field.Name);
                        info.SetValue(target, Value(field.Value, info.FieldType));
                    }
                    go.Attach(target);
                }
            }
            if (prefab.TryGetProperty("children", out value))
            {
                foreach (JsonElement child in value.EnumerateArray())
                {
                    Build(child).transform.SetParent(go.transform, false);
                }
            }
            return go;
        }

        static object Value(JsonElement value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, value.GetString());
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Load(value.GetString(), type);
            }
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), value.GetArrayLength());
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Value(value[i], type.GetElementType()), i);
                }
                return array;
            }
            return Convert.ChangeType(value.GetDouble(), type);
        }

        /// <summary>
        /// Component types are found by name in the loaded assemblies that build on this one.
        /// </summary>
        static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.GetName().Name == "UnityEngine" || Array.Exists(assembly.GetReferencedAssemblies(), r => r.Name == "UnityEngine"))
                {
                    Type type = Array.Find(assembly.GetTypes(), t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                    if (type != null)
                    {
                        return type;
                    }
                }
            }
            return null;
        }
    }
}
