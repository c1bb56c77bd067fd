// Stand-in for Unity's Resources, loading from the Resources/ folder beside the program: a TextAsset
// is a file's text; a GameObject is a view (a prefab described in a text file, see Views.cs), given
// as a prefab that gets no messages; a Sprite or an AudioClip is a blank placeholder named after
// the last segment of its path (missing art).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>The file that holds an asset: the path with any extension.</summary>
        private static string FileFor(string path)
        {
            string full = Path.Combine(Root, path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string[] files = Directory.GetFiles(folder, Path.GetFileName(full) + ".*");
            return files.Length == 0 ? null : files[0];
        }

        public static T Load<T>(string path) where T : Object
        {
            if (path == null)
            {
                return null;
            }
            string key = typeof(T).Name + ":" + path;
            if (cache.TryGetValue(key, out Object found))
            {
                return (T)found;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object asset = null;
            if (typeof(T) == typeof(Sprite))
            {
                asset = new Sprite { name = name };
            }
            else if (typeof(T) == typeof(AudioClip))
            {
                asset = new AudioClip { name = name };
            }
            else
            {
                string file = FileFor(path);
                if (file == null)
                {
                    return null;
                }
                if (typeof(T) == typeof(TextAsset))
                {
                    asset = new TextAsset { name = name, text = File.ReadAllText(file) };
                }
                else if (typeof(T) == typeof(GameObject))
                {
                    asset = Views.Build(Views.Parse(File.ReadAllLines(file), path), path);
                }
            }
            if (asset != null)
            {
                cache[key] = asset;
            }
            return (T)asset;
        }

        /// <summary>Every text asset in a folder, by file name.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> result = new List<T>();
            string folder = Path.Combine(Root, path);
            if (Directory.Exists(folder))
            {
                List<string> files = new List<string>(Directory.GetFiles(folder));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    T asset = Load<T>(path + "/" + Path.GetFileNameWithoutExtension(file));
                    if (asset != null)
                    {
                        result.Add(asset);
                    }
                }
            }
            return result.ToArray();
        }
    }
}
