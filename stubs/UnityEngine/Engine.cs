// A stand-in for the Unity engine, not Unity itself: the host's side. It runs the frames (messages,
// plain 2D physics, Invokes, coroutines, delayed Destroys) and hands scene loads to the host's loader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float frameTime = 0.02f;
        public const float gravity = 9.81f;
        public static Action<string> sceneLoader;
        internal static double time;
        internal static string sceneToLoad;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> fresh = new List<Component>();
        internal static readonly List<Job> jobs = new List<Job>();

        internal class Job
        {
            public GameObject target;
            public MonoBehaviour owner;
            public string name;
            public IEnumerator routine;
            public Action action;
            public double due;
        }

        /// <summary>Destroys every object and has the host's loader build the named scene.</summary>
        public static void LoadScene(string name)
        {
            objects.ToList().ForEach(Remove);
            contacts.Clear();
            sceneToLoad = null;
            sceneLoader(name);
        }

        /// <summary>Runs frames of 0.02 s with the named keys held.</summary>
        public static void Run(int frames, params string[] keys)
        {
            for (int i = 0; i < frames; i++)
            {
                Input.Hold(keys);
                time += frameTime;
                List<MonoBehaviour> starting = fresh.OfType<MonoBehaviour>().Where(b => b.gameObject.activeSelf).ToList();
                fresh.RemoveAll(c => c.gameObject.activeSelf);
                // Unlike Unity, which sends Awake as soon as an active object gets the component,
                // this stub sends both Awake and Start at the start of the next Run frame.
                starting.ForEach(b => Send(b, "Awake"));
                starting.ForEach(b => Send(b, "Start"));
                // FixedUpdate runs exactly once per frame here. Unity may run it zero or several
                // times per frame.
                Broadcast("FixedUpdate");
                Physics();
                Broadcast("Update");
                Broadcast("LateUpdate");
                foreach (Job job in jobs.Where(j => j.due <= time + 1e-6).ToList())
                {
                    if (!jobs.Remove(job))
                    {
                        continue;
                    }
                    if (job.routine != null)
                    {
                        Advance(job);
                    }
                    else
                    {
                        job.action();
                    }
                }
                if (sceneToLoad != null)
                {
                    LoadScene(sceneToLoad);
                }
            }
        }

        internal static Job Schedule(GameObject target, MonoBehaviour owner, float delay, Action action)
        {
            Job job = new Job { target = target, owner = owner, action = action, due = time + delay };
            jobs.Add(job);
            return job;
        }

        internal static void Advance(Job job)
        {
            if (job.routine.MoveNext())
            {
                job.target = job.owner.gameObject;
                job.due = time + (job.routine.Current is WaitForSeconds wait ? wait.seconds : frameTime / 2);
                jobs.Add(job);
            }
        }

        internal static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            fresh.RemoveAll(c => c.gameObject == gameObject);
            jobs.RemoveAll(j => j.target == gameObject);
        }

        internal static object Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
        }

        static void SendTo(GameObject gameObject, string message, object arg = null)
        {
            if (!gameObject.activeSelf || gameObject.destroyed)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
            {
                Send(behaviour, message, arg);
            }
        }

        static void Broadcast(string message)
        {
            objects.ToList().ForEach(o => SendTo(o, message));
        }
    }
}
