// Stand-in for the Unity engine (UnityEngine): only the members that the scripts call, plus Host,
// the small loop that plays Unity's part (Awake, Start, Update, coroutines, application messages).
// Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Resume(routine);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class GameObject
    {
        public string name;
        public Transform transform;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            return component;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class CanvasGroup : Component
    {
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds)
        {
        }
    }

    public static class Application
    {
        /// <summary>
        /// Where the save lives; the tests point it at a folder of their own.
        /// </summary>
        public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "village")).FullName;

        public static void Quit()
        {
            Host.Send("OnApplicationQuit");
            Host.running = false;
        }
    }

    /// <summary>
    /// Unity's own part: loads one object holding the scene's scripts, then runs frames on a
    /// clock of its own.
    /// </summary>
    public static class Host
    {
        public const double frame = 0.02;
        public static double time;
        public static bool running;
        public static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        /// <summary>
        /// The blank objects put into the scripts' empty fields, each named "Script.field".
        /// </summary>
        public static readonly List<object> placeholders = new List<object>();
        static readonly List<(IEnumerator routine, double at)> waiting = new List<(IEnumerator, double)>();

        public static GameObject Load(params Type[] types)
        {
            scripts.Clear();
            placeholders.Clear();
            waiting.Clear();
            time = 0;
            running = true;
            var scene = new GameObject("Scene");
            foreach (Type type in types)
            {
                scripts.Add((MonoBehaviour)scene.AddComponent(type));
            }
            foreach (MonoBehaviour script in scripts)
            {
                foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    bool unity = field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType);
                    if (unity && field.GetValue(script) == null)
                    {
                        // The scene is not written: a blank object, hidden until the game shows it.
                        var blank = new GameObject(script.GetType().Name + "." + field.Name);
                        blank.transform.position = new Vector3(placeholders.Count, 0, 0);
                        blank.SetActive(false);
                        object value = field.FieldType == typeof(GameObject) ? blank : blank.AddComponent(field.FieldType);
                        field.SetValue(script, value);
                        placeholders.Add(value);
                    }
                }
            }
            Send("Awake");
            Send("Start");
            return scene;
        }

        public static void Run(double seconds)
        {
            for (long i = (long)Math.Round(seconds / frame); i > 0 && running; i--)
            {
                time += frame;
                Send("Update");
                foreach (var due in waiting.Where(w => w.at <= time + frame / 2).ToList())
                {
                    waiting.Remove(due);
                    Resume(due.routine);
                }
            }
        }

        /// <summary>
        /// Calls a message such as OnApplicationFocus on every script that has it, private or not.
        /// </summary>
        public static void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour script in scripts)
            {
                MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                double wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                waiting.Add((routine, time + wait));
            }
        }
    }
}
