// Stand-in for the Unity engine (UnityEngine), not the engine: objects, components and a player loop
// that the host drives frame by frame on a simulated clock of 0.1 s a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool mDestroyed;

        public static implicit operator bool(Object o) { return o != null && !o.mDestroyed; }

        /// <summary>A destroyed GameObject leaves the scene with its components and children.</summary>
        public static void Destroy(Object o)
        {
            // Unity destroys an object only after the current frame's updates; this stub marks it
            // destroyed and drops a GameObject and its children from the scene at once.
            o.mDestroyed = true;
            GameObject g = o as GameObject;
            if (g == null) return;
            PlayerLoop.sObjects.Remove(g);
            foreach (Component c in g.mComponents) c.mDestroyed = true;
            foreach (Transform child in g.transform.mChildren.ToArray()) Destroy(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        bool mActive = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.sObjects.Add(this);
        }

        public bool activeInHierarchy { get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value) { mActive = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            c.name = name;
            mComponents.Add(c);
            return c;
        }

        public T GetComponent<T>() { return mComponents.OfType<T>().FirstOrDefault(); }

        internal IEnumerable<GameObject> Tree() { return new[] { this }.Concat(transform.mChildren.SelectMany(t => t.gameObject.Tree())); }

        /// <summary>Calls the method of that name on every script of an active object; an IEnumerator runs as a coroutine.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (MonoBehaviour b in mComponents.OfType<MonoBehaviour>().ToArray()) received |= b.Call(methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Only whole names match in this stub; Unity's Find also takes paths such as
        /// "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) { return PlayerLoop.sObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public Component GetComponent(string type) { return gameObject.mComponents.FirstOrDefault(c => c.GetType().Name == type); }

        public T[] GetComponentsInChildren<T>() { return gameObject.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents.OfType<T>()).ToArray(); }

        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Transform : Component
    {
        Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return mParent; }
            set { mParent?.mChildren.Remove(this); mParent = value; value?.mChildren.Add(this); }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = mParent ? mParent.lossyScale : new Vector3(1, 1, 1);
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool mAwoken, mStarted;

        public void Invoke(string methodName, float time) { PlayerLoop.Schedule(this, () => Call(methodName), time, 0, methodName); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.Schedule(this, () => Call(methodName), time, repeatRate, methodName); }

        public void CancelInvoke(string methodName) { PlayerLoop.Cancel(this, methodName); }

        /// <summary>Runs the routine up to its first yield now; the loop resumes it on later frames.</summary>
        public void StartCoroutine(IEnumerator routine) { PlayerLoop.Step(this, routine); }

        public static void print(object message) { Debug.Log(message); }

        /// <summary>Calls this script's method of that name, public or not, with no argument or one.</summary>
        internal bool Call(string method, object value = null)
        {
            MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
            if (m == null) return false;
            PlayerLoop.Run(GetType().Name + "." + method, () =>
            {
                IEnumerator routine = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
                if (routine != null) StartCoroutine(routine);
            });
            return true;
        }
    }

    /// <summary>The host's side of the engine: scene builders, loading and the frames.</summary>
    public static class PlayerLoop
    {
        class Timer { public MonoBehaviour owner; public Action action; public float due, repeat; public string method; }
        class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; }

        internal static List<GameObject> sObjects = new List<GameObject>();
        static List<Timer> sTimers = new List<Timer>();
        static List<Routine> sRoutines = new List<Routine>();
        static List<KeyValuePair<string, bool>> sPendingLoads = new List<KeyValuePair<string, bool>>();
        static int sFrame; // frames begun

        /// <summary>Each scene's builder, under the name the scripts load.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static IEnumerable<T> FindAll<T>() { return sObjects.SelectMany(g => g.mComponents.OfType<T>()).ToArray(); }

        /// <summary>A load that is not additive destroys every loaded object first.</summary>
        public static void Load(string scene, bool additive)
        {
            Action build;
            if (!scenes.TryGetValue(scene, out build))
            {
                Debug.Log("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Debug.Log("Loading scene " + scene + (additive ? " (additive)" : ""));
            if (!additive) foreach (GameObject g in sObjects.ToArray()) Object.Destroy(g);
            build();
        }

        internal static void LoadAtEndOfFrame(string scene, bool additive) { sPendingLoads.Add(new KeyValuePair<string, bool>(scene, additive)); }

        internal static void Schedule(MonoBehaviour owner, Action action, float delay, float repeat, string method = null)
        {
            sTimers.Add(new Timer { owner = owner, action = action, due = Time.time + delay, repeat = repeat, method = method });
        }

        internal static void Cancel(MonoBehaviour owner, string method) { sTimers.RemoveAll(t => t.owner == owner && t.method == method); }

        internal static void Step(MonoBehaviour owner, IEnumerator body)
        {
            Run(owner.GetType().Name + " coroutine", () =>
            {
                if (body.MoveNext()) sRoutines.Add(new Routine { owner = owner, body = body, frame = sFrame });
            });
        }

        /// <summary>A script's exception is printed and the loop goes on.</summary>
        internal static void Run(string where, Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException) e = e.InnerException;
                Debug.Log(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
            }
        }

        /// <summary>Awake, Start, Update, due invokes and coroutines, then pending loads; then the clock steps.</summary>
        public static void Frame()
        {
            sFrame++;
            MonoBehaviour[] live = FindAll<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToArray();
            foreach (MonoBehaviour b in live) if (!b.mAwoken) { b.mAwoken = true; b.Call("Awake"); }
            foreach (MonoBehaviour b in live) if (!b.mStarted && b.gameObject.activeInHierarchy) { b.mStarted = true; b.Call("Start"); }
            foreach (MonoBehaviour b in live) if (b && b.mStarted && b.gameObject.activeInHierarchy) b.Call("Update");

            foreach (Timer t in sTimers.ToArray())
            {
                if (t.owner != null && !t.owner) { sTimers.Remove(t); continue; }
                if (t.due > Time.time + 0.001f) continue;
                if (t.repeat > 0) t.due += t.repeat; else sTimers.Remove(t);
                Run("invoke", t.action);
            }

            foreach (Routine r in sRoutines.ToArray())
            {
                if (r.frame == sFrame) continue;
                sRoutines.Remove(r);
                if (!r.owner) continue;
                WWW download = r.body.Current as WWW;
                // In this stub, waiting blocks the whole frame until the request ends, where Unity
                // lets frames go on and resumes the coroutine once the download is done.
                if (download != null) download.Wait();
                Step(r.owner, r.body);
            }

            KeyValuePair<string, bool>[] loads = sPendingLoads.ToArray();
            sPendingLoads.Clear();
            foreach (KeyValuePair<string, bool> load in loads) Load(load.Key, load.Value);

            Input.keys.Clear();
            Input.touches.Clear();
            Input.mouseDown = false;
            // Each frame adds a fixed 0.1 s to both clocks; in Unity realtimeSinceStartup follows
            // the wall clock and Time.time the real frame times.
            Time.time = Time.realtimeSinceStartup = sFrame * 0.1f;
        }
    }
}
