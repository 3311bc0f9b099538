// A plain stand-in for the Unity engine: the frame loop that the host drives, one Step a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public bool done;
        }

        /// <summary>
        /// One frame: Start once before a component's first Update, then FixedUpdate, Update, the
        /// coroutines, LateUpdate, the trigger messages and the gizmos; then destroyed objects leave.
        /// </summary>
        public static void Step()
        {
            // No Awake or OnEnable is ever sent, unlike Unity, which calls them before Start.
            Send("Start", true);
            // FixedUpdate runs exactly once per frame, unlike Unity, where the number of fixed
            // steps in a frame depends on elapsed time and can be zero or several.
            Send("FixedUpdate");
            Send("Update");
            foreach (Routine routine in routines.ToArray())
                if (!routine.done && Time.time >= routine.resumeAt && routine.owner.gameObject.activeInHierarchy)
                    Resume(routine);
            Send("LateUpdate");
            Physics.SendTriggers();
            Gizmos.icons.Clear();
            // OnDrawGizmos is sent on every frame here, whereas Unity calls it only for the
            // editor's views.
            Send("OnDrawGizmos");
            foreach (GameObject go in destroyed)
                Remove(go);
            destroyed.Clear();
            routines.RemoveAll(routine => routine.done);
            Time.time += Time.deltaTime;
        }

        /// <summary>
        /// Host side: an empty scene at time 0 with no input held.
        /// </summary>
        public static void Clear()
        {
            objects.Clear();
            destroyed.Clear();
            routines.Clear();
            started.Clear();
            Input.state.Clear();
            Gizmos.icons.Clear();
            Physics.touching.Clear();
            Time.time = 0;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Resume(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine routine in routines)
                if (routine.owner == owner)
                    routine.done = true;
        }

        private static void Resume(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                {
                    routine.done = true;
                    return;
                }
                WaitForSeconds wait = routine.body.Current as WaitForSeconds;
                routine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
            }
            catch (Exception e)
            {
                Report(e, routine.owner, "coroutine");
                routine.done = true;
            }
        }

        private static void Send(string message, bool starting = false)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component component in go.components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.enabled && go.activeInHierarchy
                        && (starting ? started.Add(behaviour) : started.Contains(behaviour)))
                        Call(behaviour, message);
                }
        }

        /// <summary>
        /// Sends a message to the behaviours of an active object, disabled ones too, as the engine
        /// does with trigger messages.
        /// </summary>
        internal static void SendTo(GameObject go, string message, params object[] args)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component component in go.components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                    Call(behaviour, message, args);
            }
        }

        /// <summary>
        /// An exception thrown by one script's message is printed and the frame goes on.
        /// </summary>
        private static void Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, behaviour, message);
            }
        }

        private static void Report(Exception e, MonoBehaviour behaviour, string message)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " (" + behaviour.GetType().Name + "." + message + ")");
        }

        private static void Remove(GameObject go)
        {
            objects.Remove(go);
            foreach (Component component in go.components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    StopCoroutines(behaviour);
                    started.Remove(behaviour);
                }
            }
            foreach (Transform child in go.transform.children)
                Remove(child.gameObject);
        }
    }
}
