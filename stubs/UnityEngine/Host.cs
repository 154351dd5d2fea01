// Stands in for the Unity engine: the host's part that runs the scene frame by frame, with time,
// input set by the start, coroutines, and the messages it sends to scripts by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double resume)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Empties the scene, for a level to be built anew.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            routines.Clear();
            Physics2D.Reset();
            LayerMask.names.Clear();
            Time.now = 0;
            Time.timeScale = 1;
        }

        /// <summary>
        /// Takes the object and its children out of the scene: it only serves to be cloned.
        /// </summary>
        public static void MakePrefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
            {
                MakePrefab(child.gameObject);
            }
        }

        /// <summary>
        /// Start for what is new, FixedUpdate and the physics step unless time is stopped, Update,
        /// coroutines and clips that end, destroys; then time moves on.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (Time.timeScale > 0)
            {
                SendToAll("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            SendToAll("Update");
            foreach (var r in routines.ToList())
            {
                if (!objects.Contains(r.owner.gameObject) || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (Time.now >= r.resume)
                {
                    routines.Remove(r);
                    Resume(r.owner, r.routine);
                }
            }
            foreach (Animator animator in Live<Animator>().Where(a => a.clipLength > 0 && !a.clipDone).ToList())
            {
                animator.played += Time.fixedDeltaTime * Time.timeScale;
                if (animator.played >= animator.clipLength)
                {
                    animator.clipDone = true;
                    SendAll(animator.gameObject, "animationDone");
                }
            }
            foreach (GameObject gone in destroyed)
            {
                gone.transform.parent = null;
                MakePrefab(gone);
            }
            destroyed.Clear();
            // Each frame here lasts exactly one fixed step, with one FixedUpdate before each
            // Update. Unity instead runs as many fixed steps per frame as the elapsed time calls
            // for, possibly none or several.
            Time.now += Time.fixedDeltaTime * Time.timeScale;
        }

        internal static IEnumerable<T> Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>())
                .Where(c => !(c is Behaviour b) || b.enabled);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                double wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                routines.Add((owner, routine, Time.now + wait));
            }
        }

        static void SendToAll(string message)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.started).ToList())
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static void SendAll(GameObject target, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.enabled)
                {
                    Send(behaviour, message, args);
                }
            }
        }

        /// <summary>
        /// Calls the script's method of that name, private or public, if it has one.
        /// </summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            if (!(target is MonoBehaviour))
            {
                return;
            }
            if (!methods.TryGetValue((target.GetType(), message), out MethodInfo method))
            {
                for (Type type = target.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                methods[(target.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public static class Time
    {
        internal static double now;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;

        public static float time
        {
            get { return (float)now; }
        }
    }

    public enum KeyCode
    {
        Mouse0,
        V,
        Escape
    }

    /// <summary>
    /// Holds what the start sets for each frame; Down and Up hold for the one frame that changes.
    /// </summary>
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> before = new HashSet<string>();
        static float horizontal;

        public static Vector3 mousePosition { get; private set; }

        public static void Set(float axis, Vector3 mouse, IEnumerable<string> names)
        {
            before = held;
            held = new HashSet<string>(names);
            horizontal = axis;
            mousePosition = mouse;
        }

        /// <summary>
        /// Any other axis name gives 0 here, whereas Unity throws an ArgumentException for an axis
        /// not set up in its input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return axisName == "Horizontal" ? horizontal : 0; }
        /// <summary>
        /// Unity likewise throws for a button name it does not know; here an unknown name is simply
        /// not held.
        /// </summary>
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return held.Contains(buttonName) && !before.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return !held.Contains(buttonName) && before.Contains(buttonName); }
        /// <summary>
        /// Keys are looked up as button names here, so holding the word "Escape" also counts as the
        /// key. In Unity, keys and virtual buttons are read separately.
        /// </summary>
        public static bool GetKey(KeyCode key) { return GetButton(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
        public static bool GetKeyUp(KeyCode key) { return GetButtonUp(key.ToString()); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
