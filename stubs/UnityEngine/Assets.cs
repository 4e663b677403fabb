// Stand-in for the Unity engine (UnityEngine): textures, particle systems, text assets loaded from
// the Resources folder beside the build, and PlayerPrefs kept in memory.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
    public class Texture : Object {
        public int width;
        public int height;
    }

    /// <summary>A blank image of a given size; no pixels are held.</summary>
    public class Texture2D : Texture {
        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
        }
    }

    public class ParticleSystem : Component {
        public float duration = 1f;
        public bool isPlaying;

        public void Play() {
            isPlaying = true;
        }
    }

    public class TextAsset : Object {
        public string text;
    }

    public static class Resources {
        /// <summary>Loads Resources/&lt;path&gt;.json or .txt from beside the build as a TextAsset, or null.</summary>
        public static T Load<T>(string path) where T : Object {
            foreach (string extension in new[] { ".json", ".txt" }) {
                string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file)) {
                    return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
                }
            }
            return null;
        }
    }

    public static class PlayerPrefs {
        private static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();

        public static bool HasKey(string key) {
            return _ints.ContainsKey(key);
        }

        public static void SetInt(string key, int value) {
            _ints[key] = value;
        }
    }
}
