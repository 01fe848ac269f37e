// Stand-in for the Unity engine: the frame loop that Unity runs (Awake on add, Start before the first
// Update, Update, coroutines, OnGUI), and what the player sees and hears, one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine {
    public static class Engine {
        public const float FrameTime = 1f / 64;

        public static readonly List<string> Log = new List<string>();
        public static TextWriter Out = Console.Out;
        public static bool quit;

        internal static float time;
        internal static int frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();

        private class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resume;
            public int frame;
        }

        // Ends the running game: its objects count as destroyed from now on.
        public static void Load() {
            foreach (GameObject o in objects) {
                o.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            keys.Clear();
            Log.Clear();
            time = 0f;
            frame = 0;
            quit = false;
            Advertisement.Reset();
        }

        public static void Say(string line) {
            Log.Add(line);
            if (Out != null) {
                Out.WriteLine(line);
            }
        }

        public static void Press(KeyCode key) {
            keys.Add(key);
        }

        public static void Frame() {
            frame++;
            time += FrameTime;
            Advertisement.Deliver();

            MonoBehaviour[] now = behaviours.ToArray();
            foreach (MonoBehaviour m in now) {
                if (!m.started && Alive(m)) {
                    m.started = true;
                    Call(m, "Start");
                }
            }
            foreach (MonoBehaviour m in now) {
                if (m.started && Alive(m)) {
                    Call(m, "Update");
                }
            }
            foreach (Routine r in routines.ToArray()) {
                if (r.owner.gameObject.destroyed) {
                    routines.Remove(r);
                } else if (Alive(r.owner) && r.frame != frame && time >= r.resume && !Step(r)) {
                    routines.Remove(r);
                }
            }
            foreach (MonoBehaviour m in now) {
                if (m.started && Alive(m)) {
                    Call(m, "OnGUI");
                }
            }
            keys.Clear();
        }

        internal static void Added(Component c) {
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null) {
                behaviours.Add(m);
                Call(m, "Awake");
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
            Routine r = new Routine { owner = owner, body = body };
            if (Step(r)) {
                routines.Add(r);
            }
        }

        private static bool Step(Routine r) {
            if (!r.body.MoveNext()) {
                return false;
            }
            // Any other yielded value, such as a Coroutine, waits only until the next frame here,
            // while Unity waits until that coroutine has finished.
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.frame = frame;
            r.resume = wait == null ? time : time + wait.seconds;
            return true;
        }

        private static bool Alive(MonoBehaviour m) {
            return !m.gameObject.destroyed && m.gameObject.activeInHierarchy;
        }

        // Unity finds these methods by name, private or not, also on base classes.
        private static void Call(MonoBehaviour m, string name) {
            for (Type t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
                MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null) {
                    ((Action) Delegate.CreateDelegate(typeof(Action), m, method))();
                    return;
                }
            }
        }
    }
}
