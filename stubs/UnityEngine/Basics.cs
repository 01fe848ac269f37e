// Stand-in for the Unity engine: values, time, input, logging, application, saved preferences,
// sound, animation and sprites. Sound, animation, URLs and Quit are printed, one line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float f) {
            return new Vector3(a.x * f, a.y * f, a.z * f);
        }
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Random {
        private static readonly System.Random random = new System.Random();

        // The upper bound is excluded.
        public static int Range(int min, int max) {
            return random.Next(min, max);
        }

        public static Vector3 insideUnitSphere {
            get {
                while (true) {
                    Vector3 v = new Vector3((float) random.NextDouble() * 2 - 1, (float) random.NextDouble() * 2 - 1, (float) random.NextDouble() * 2 - 1);
                    if (v.x * v.x + v.y * v.y + v.z * v.z <= 1f) {
                        return v;
                    }
                }
            }
        }
    }

    public static class Time {
        /// <summary>
        /// Always one fixed frame of 1/64 second here, unlike Unity, where it is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime {
            get { return Engine.FrameTime; }
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public enum KeyCode {
        Escape
    }

    public static class Input {
        public static bool GetKeyDown(KeyCode key) {
            return Engine.keys.Contains(key);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Engine.Say("" + message);
        }

        public static void LogWarning(object message) {
            Engine.Say("warning: " + message);
        }

        public static void LogError(object message) {
            Engine.Say("error: " + message);
        }
    }

    public static class Application {
        /// <summary>
        /// A fixed value here, unlike Unity, which gives the identifier the app was built with.
        /// </summary>
        public static string bundleIdentifier {
            get { return "idol.manager"; }
        }

        public static void Quit() {
            Engine.Say("quit");
            Engine.quit = true;
        }

        public static void OpenURL(string url) {
            Engine.Say("open url: " + url);
        }
    }

    // Kept in the file that the host names; every change is written at once.
    public static class PlayerPrefs {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private static string file;

        public static void Open(string path) {
            file = path;
            values.Clear();
            if (File.Exists(path)) {
                foreach (string line in File.ReadAllLines(path)) {
                    int at = line.IndexOf('=');
                    if (at > 0) {
                        values[line.Substring(0, at)] = line.Substring(at + 1);
                    }
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0) {
            string v;
            return values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f) {
            string v;
            return values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "") {
            string v;
            return values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value) {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value) {
            Set(key, value);
        }

        private static void Set(string key, string value) {
            values[key] = value;
            if (file != null) {
                List<string> lines = new List<string>();
                foreach (KeyValuePair<string, string> pair in values) {
                    lines.Add(pair.Key + "=" + pair.Value);
                }
                File.WriteAllLines(file, lines);
            }
        }
    }

    // A blank placeholder with a name.
    public class AudioClip : Object {
    }

    public class Sprite : Object {
    }

    public class AudioSource : Component {
        public float volume = 1f;
        public AudioClip clip;

        public void Play() {
            Engine.Say("music: " + clip.name + " at volume " + volume.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// volumeScale is ignored here, unlike Unity, which scales the clip's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) {
            Engine.Say("sound: " + oneShot.name);
        }
    }

    public class Animator : Component {
        public void Play(string stateName) {
            Engine.Say("animation: " + name + " " + stateName);
        }
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
    }
}
