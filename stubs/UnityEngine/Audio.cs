// Stand-in for the game engine's sound (AudioSource, AudioClip, AudioListener) and Resources: the
// sound device prints one line for each Play and PlayOneShot with the source, the clip's name and
// the volume heard (listener times source). Clips are the blank placeholder files in Resources/.
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioClip : Object { }

    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            heard(clip);
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => heard(clip);

        private void heard(AudioClip clip) => Engine.Out.WriteLine($"sound: {name} {clip?.name ?? "(no clip)"} volume {AudioListener.volume * volume:0.##}");
    }

    public static class Resources
    {
        /// <summary>
        /// Loads the file at path, with any extension, from the Resources folder beside the program;
        /// null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder) || !Directory.EnumerateFiles(folder, name + ".*").Any()) return null;
            return new T { name = name };
        }
    }

    /// <summary>
    /// Saves kept as key=value lines in a plain file in the working directory.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.txt";
        internal static System.Collections.Generic.Dictionary<string, string> values;

        private static System.Collections.Generic.Dictionary<string, string> all
        {
            get
            {
                if (values == null)
                {
                    values = new System.Collections.Generic.Dictionary<string, string>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName).Where(l => l.Contains('='))) values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => all.ContainsKey(key);
        public static string GetString(string key) => all.TryGetValue(key, out string v) ? v : "";
        public static void SetString(string key, string value) => all[key] = value;
        public static void Save() => File.WriteAllLines(FileName, all.Select(p => p.Key + "=" + p.Value));
    }
}
