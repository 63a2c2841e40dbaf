// Stand-in for the Unity engine's player loop: not the real engine. It runs the scripts'
// lifecycle in Unity's order, coroutines, Invoke timers, scene loads, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Invocation
        {
            public string method;
            public float at;
            public float rate;
        }

        class LoadRequest
        {
            public string name;
            public int index = -1;
            public bool additive;
            public AsyncOperation operation;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        /// <summary>
        /// Each scene is a name paired with a builder delegate that ProcessLoads runs to create its
        /// objects, in place of Unity's scene assets; a scene's position in this list is its build
        /// index.
        /// </summary>
        internal static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly List<Rigidbody> Bodies = new List<Rigidbody>();
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly Queue<LoadRequest> loads = new Queue<LoadRequest>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<GameObject> built;
        static int holdAwake;
        internal static bool MakingPrefab;
        internal static int Frame;
        internal static int LoadedLevel;

        internal static void Reset()
        {
            foreach (GameObject go in Objects.ToArray())
                if (go.transform.parent == null)
                    DestroyObject(go, false);
            Objects.Clear();
            scripts.Clear();
            Bodies.Clear();
            loads.Clear();
            Scenes.Clear();
            holdAwake = 0;
            built = null;
            MakingPrefab = false;
            Frame = 0;
            LoadedLevel = 0;
        }

        internal static void Register(GameObject go)
        {
            Objects.Add(go);
            built?.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.prefab)
                return;
            if (c is MonoBehaviour mb)
                scripts.Add(mb);
            if (c is Rigidbody rb)
                Bodies.Add(rb);
            if (holdAwake == 0 && c.gameObject.activeInHierarchy)
                Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || mb.destroyed)
                return;
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                Call(mb, "OnEnable", null);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Subtree(child.gameObject))
                    yield return g;
        }

        internal static Dictionary<GameObject, bool> ActiveStates(GameObject go)
        {
            return Subtree(go).ToDictionary(g => g, g => g.activeInHierarchy);
        }

        internal static void ActivationChanged(GameObject go, Dictionary<GameObject, bool> before)
        {
            if (go.prefab)
                return;
            foreach (GameObject g in Subtree(go).ToArray())
            {
                bool was;
                before.TryGetValue(g, out was);
                bool now = g.activeInHierarchy;
                if (was == now || g.destroyed)
                    continue;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (now && holdAwake == 0)
                    {
                        if (!mb.awoken)
                            Awaken(mb);
                        else if (mb.enabled)
                            Call(mb, "OnEnable", null);
                    }
                    else if (!now)
                    {
                        if (mb.awoken && mb.enabled)
                            Call(mb, "OnDisable", null);
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
                Call(mb, mb.enabled ? "OnEnable" : "OnDisable", null);
        }

        internal static void DestroyObject(GameObject go, bool callbacks = true)
        {
            if (go.destroyed)
                return;
            foreach (GameObject g in Subtree(go).ToArray())
            {
                foreach (Component c in g.components.ToArray())
                    DestroyComponent(c, callbacks);
                g.destroyed = true;
                Objects.Remove(g);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        internal static void DestroyComponent(Component c, bool callbacks = true)
        {
            if (c.destroyed)
                return;
            if (c is MonoBehaviour mb)
            {
                if (callbacks && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy)
                    Call(mb, "OnDisable", null);
                if (callbacks && mb.awoken)
                    Call(mb, "OnDestroy", null);
                mb.StopAllCoroutines();
                mb.invokes.Clear();
                scripts.Remove(mb);
            }
            if (c is Rigidbody rb)
                Bodies.Remove(rb);
            c.destroyed = true;
            if (!(c is Transform))
                c.gameObject.components.Remove(c);
        }

        static MethodInfo Find(Type type, string name, bool withArgument)
        {
            string key = type.FullName + ":" + name + ":" + withArgument;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToList();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0)) ?? candidates.FirstOrDefault();
                if (found != null)
                    break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a script's method by name as the engine does; an exception is logged.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object argument)
        {
            MethodInfo m = Find(mb.GetType(), name, argument != null);
            if (m == null)
                return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { argument } : null);
                if (result is IEnumerator routine)
                    StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb };
            c.stack.Push(routine);
            mb.coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done)
                    return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitFor = top.Current;
                c.waitFrame = Frame;
                if (c.waitFor is WaitForSeconds w)
                    c.resumeAt = Time.exactTime + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            c.owner.coroutines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            if (Frame <= c.waitFrame)
                return false;
            switch (c.waitFor)
            {
                case WaitForSeconds w: return Time.exactTime >= c.resumeAt;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                default: return true;
            }
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return scripts.ToArray().Where(mb => !mb.destroyed && mb.started && mb.isActiveAndEnabled);
        }

        internal static void Step(float seconds)
        {
            ProcessLoads();
            Frame++;
            Time.Advance(seconds);
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (!mb.destroyed && mb.awoken && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
            foreach (MonoBehaviour mb in Running())
                Call(mb, "FixedUpdate", null);
            // FixedUpdate runs exactly once per Step, and physics advances by that frame's scaled
            // deltaTime. Unity instead runs FixedUpdate and physics zero or more times per frame,
            // in steps of fixedDeltaTime.
            Physics.Simulate(Time.deltaTime);
            Host.AfterPhysics?.Invoke();
            foreach (MonoBehaviour mb in Running())
                Call(mb, "Update", null);
            RunInvokes();
            RunCoroutines();
            foreach (MonoBehaviour mb in Running())
                Call(mb, "LateUpdate", null);
            Input.EndFrame();
            ProcessLoads();
        }

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy)
                    continue;
                foreach (Invocation inv in mb.invokes.ToArray())
                {
                    if (!mb.invokes.Contains(inv) || Time.time < inv.at)
                        continue;
                    if (inv.rate < 0f)
                        mb.invokes.Remove(inv);
                    else
                        inv.at += Math.Max(inv.rate, 0.0001f);
                    Call(mb, inv.method, null);
                    if (mb.destroyed || !mb.gameObject.activeInHierarchy)
                        break;
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                foreach (Coroutine c in mb.coroutines.ToArray())
                {
                    if (c.done || mb.destroyed || !mb.gameObject.activeInHierarchy)
                        continue;
                    if (Ready(c))
                        Advance(c);
                }
            }
        }

        internal static AsyncOperation RequestLoad(string name, int index, bool additive)
        {
            var request = new LoadRequest { name = name, index = index, additive = additive, operation = new AsyncOperation() };
            loads.Enqueue(request);
            return request.operation;
        }

        internal static void ProcessLoads()
        {
            while (loads.Count > 0)
            {
                LoadRequest request = loads.Dequeue();
                int index = request.name == null ? request.index
                    : Scenes.FindIndex(s => string.Equals(s.Key, request.name, StringComparison.OrdinalIgnoreCase));
                if (index < 0 || index >= Scenes.Count)
                {
                    Debug.LogError("Level '" + (request.name ?? request.index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
                    continue;
                }
                if (!request.additive)
                {
                    foreach (GameObject go in Objects.ToArray())
                        if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
                            DestroyObject(go);
                    LoadedLevel = index;
                }
                var made = new List<GameObject>();
                built = made;
                holdAwake++;
                try
                {
                    Scenes[index].Value();
                }
                finally
                {
                    holdAwake--;
                    built = null;
                }
                foreach (GameObject go in made)
                    if (!go.destroyed && go.activeInHierarchy)
                        foreach (Component c in go.components.ToArray())
                            Awaken(c);
                if (!request.additive)
                    foreach (MonoBehaviour mb in scripts.ToArray())
                        if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                            Call(mb, "OnLevelWasLoaded", index);
                request.operation.isDone = true;
            }
        }

        internal static void SendToAll(string message)
        {
            foreach (MonoBehaviour mb in scripts.ToArray())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                    Call(mb, message, null);
        }

        // Instantiate: copies the hierarchy, then the components' serialized fields, with
        // references inside the copied hierarchy pointed at their copies.
        internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            holdAwake++;
            GameObject clone;
            try
            {
                clone = CloneObject(source, null, map, pairs);
                clone.name = source.name + "(Clone)";
                foreach (var pair in pairs)
                    CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                holdAwake--;
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (GameObject go in Subtree(clone).ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        Awaken(c);
            return clone;
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.tag;
            go.isStatic = source.isStatic;
            if (!source.activeSelf)
                go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            Transform t = go.transform;
            if (parent != null)
            {
                parent.children.Add(t);
                typeof(Transform).GetField("parentValue", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(t, parent);
            }
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (source.transform is RectTransform rs)
                ((RectTransform)t).sizeDelta = rs.sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component copy = go.AddComponent(c.GetType());
                if (c is Behaviour b)
                    ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.transform.children)
                CloneObject(child.gameObject, t, map, pairs);
            return go;
        }

        static bool Serialized(FieldInfo f, bool engineType)
        {
            if (f.IsStatic || f.IsLiteral)
                return false;
            if (engineType)
                return true;
            return (f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0) || f.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f, engineType) && !f.IsInitOnly)
                        f.SetValue(target, MapValue(f.GetValue(source), map));
            }
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped))
                return mapped;
            if (value is Object)
                return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(MapValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(MapValue(item, map));
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other reference, such as a Dictionary or an object of a class without
            // [Serializable], is passed through unchanged, so clone and source share it. Unity
            // does not serialize such fields, and its copy keeps whatever its field initializers
            // gave it.
            return value;
        }
    }
}
