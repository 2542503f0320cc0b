// Stand-in for Unity's asset bundles and scenes: a bundle is a folder, an asset a file in it
// (.json/.txt TextAsset, .png Sprite, .wav AudioClip, .prefab GameObject, .manifest the manifest);
// scenes are not written, so loading one records its name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundleManifest : Object
    {
    }

    public class AssetBundle : Object
    {
        private readonly string m_Folder;
        private readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        private AssetBundle(string folder)
        {
            m_Folder = folder;
            name = Path.GetFileName(folder);
        }

        /// <summary>Null where there is no such bundle, as Unity gives for a missing file.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            return Directory.Exists(path) ? new AssetBundle(path) : null;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            // The bundle is made within this call, unlike Unity, which loads it over later frames.
            return new AssetBundleCreateRequest(LoadFromFile(path));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return Load(name) as T;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            // The asset is loaded within this call, unlike Unity, where the request completes on a
            // later frame.
            return new AssetBundleRequest(LoadAsset<T>(name));
        }

        private Object Load(string assetName)
        {
            Object asset;
            if (m_Assets.TryGetValue(assetName, out asset))
            {
                return asset;
            }
            string[] files = Directory.GetFiles(m_Folder, assetName + ".*");
            if (files.Length > 0)
            {
                switch (Path.GetExtension(files[0]))
                {
                    case ".json":
                    case ".txt":
                        asset = new TextAsset { text = File.ReadAllText(files[0]) };
                        break;
                    case ".png":
                        // The .png is never read, so the Sprite carries no image, unlike Unity,
                        // which loads its texture.
                        asset = new Sprite();
                        break;
                    case ".wav":
                        // Likewise, the .wav is not read, so the clip has no audio data.
                        asset = new AudioClip();
                        break;
                    case ".prefab":
                        asset = new GameObject(assetName, JsonSerializer.Deserialize<Prefab>(File.ReadAllText(files[0])));
                        break;
                    case ".manifest":
                        asset = new AssetBundleManifest();
                        break;
                }
                asset.name = assetName;
            }
            m_Assets[assetName] = asset;
            return asset;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            assetBundle = bundle;
        }

        public AssetBundle assetBundle { get; private set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object loaded)
        {
            asset = loaded;
        }

        public Object asset { get; private set; }
    }

    /// <summary>
    /// A .prefab file: the own components to add, e.g.
    /// {"components":["Window_BackUI"],"arrays":{"m_evaluationSpite":2,"m_hairImage":4}}.
    /// Every public field of a UnityEngine.Object type (or array of one) that a component leaves
    /// empty gets a new object of that type, a child where it is a component; arrays get the
    /// length that "arrays" names for the field. The objects of the fields that "inactive" names
    /// start inactive.
    /// </summary>
    internal sealed class Prefab
    {
        public string[] components { get; set; }
        public Dictionary<string, int> arrays { get; set; }
        public string[] inactive { get; set; }

        internal static GameObject Build(GameObject original)
        {
            Prefab prefab = original.m_Prefab;
            GameObject go = new GameObject(original.name + "(Clone)");
            List<Component> built = new List<Component>();
            foreach (string typeName in prefab.components)
            {
                built.Add(go.AddComponent(FindType(typeName), false));
            }
            foreach (Component component in built.ToArray())
            {
                prefab.Fill(component, built);
            }
            foreach (Component component in built)
            {
                Host.Send(component, "Awake");
            }
            return go;
        }

        private static Type FindType(string typeName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }
            throw new ArgumentException("No component type " + typeName);
        }

        private void Fill(Component component, List<Component> built)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                if (field.GetValue(component) != null)
                {
                    continue;
                }
                if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
                {
                    int length = 0;
                    if (arrays != null)
                    {
                        arrays.TryGetValue(field.Name, out length);
                    }
                    Array array = Array.CreateInstance(type.GetElementType(), length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(Make(type.GetElementType(), field.Name + i, component, built), i);
                    }
                    field.SetValue(component, array);
                }
                else if (typeof(Object).IsAssignableFrom(type))
                {
                    field.SetValue(component, Make(type, field.Name, component, built));
                }
            }
        }

        private Object Make(Type type, string name, Component owner, List<Component> built)
        {
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            GameObject child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            child.SetActive(inactive == null || Array.IndexOf(inactive, name) < 0);
            if (type == typeof(GameObject))
            {
                return child;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return child.transform;
            }
            Component component = child.AddComponent(type, false);
            built.Add(component);
            Fill(component, built);
            return component;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene s_ActiveScene;

        public static Scene GetActiveScene()
        {
            return s_ActiveScene;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // The mode is ignored and no scene content loads; Unity would leave the active scene
            // unchanged on an Additive load.
            s_ActiveScene = new Scene { name = sceneName };
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // The scene counts as loaded within this call, whereas Unity finishes the load on a
            // later frame.
            LoadScene(sceneName, mode);
            return new AsyncOperation();
        }
    }
}
