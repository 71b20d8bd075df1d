// Part of the plain Unity stand-in: the engine's inner loop (object registry, messages, frames, coroutines, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable SYSLIB0050 // Unity's serializer rules read [Serializable] and [NonSerialized]

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<Object> Pending = new List<Object>();
        internal static readonly List<Exception> Errors = new List<Exception>();
        internal static bool InFrame;
        internal static Action AfterFrame;   // a scene load asked for during a frame
        static float _fixedAccum;

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < Objects.Count; i++) if (Objects[i].IsLive) yield return Objects[i];
        }

        // GameObject.Find: an active object by name, or by a path "a/b" ("/a/b" from a root).
        internal static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in LiveObjects())
            {
                var t = go.transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.gameObject.name == parts[i]; i--) t = t._parent;
                if (i < 0 && (!rooted || t == null)) return go;
            }
            return null;
        }

        internal static void Reset()
        {
            foreach (var go in Objects) { go._destroyed = true; foreach (var c in go._components) c._destroyed = true; }
            Objects.Clear(); Behaviours.Clear(); Coroutines.Clear(); Pending.Clear(); Errors.Clear();
            InFrame = false; AfterFrame = null; _fixedAccum = 0f;
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), List<MethodInfo>> MessageCache = new Dictionary<(Type, string), List<MethodInfo>>();

        // The script's methods of that name with at most one parameter, the most derived first.
        static List<MethodInfo> Messages(Type type, string name)
        {
            if (MessageCache.TryGetValue((type, name), out var ms)) return ms;
            ms = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) ms.Add(mi);
            return MessageCache[(type, name)] = ms;
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            var m = Messages(b.GetType(), name).Find(mi => mi.GetParameters().Length == 0);
            if (m != null) Invoke(b, m, null);
        }

        static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                // Any message that returns an IEnumerator is started as a coroutine, Awake and
                // Update included, whereas Unity allows this only for Start and some event
                // messages.
                if (m.Invoke(b, args) is IEnumerator e && !b._destroyed) StartCoroutine(b, e);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException ?? ex); }
        }

        internal static void Report(Exception ex)
        {
            Errors.Add(ex);
            Debug.LogException(ex);
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (var c in go._components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || b._destroyed) continue;
                    MethodInfo zero = null, one = null;
                    foreach (var mi in Messages(b.GetType(), name))
                    {
                        var ps = mi.GetParameters();
                        if (ps.Length == 0 && zero == null) zero = mi;
                        else if (ps.Length == 1 && one == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = mi;
                    }
                    if (one != null) { received = true; Invoke(b, one, new[] { value }); }
                    else if (zero != null) { received = true; Invoke(b, zero, null); }
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {name} has no receiver!");
        }

        // ---- activation ----

        static void Wake(MonoBehaviour b)
        {
            if (!b._awoken)
            {
                b._awoken = true;
                Behaviours.Add(b);
                Call(b, "Awake");
            }
            if (b.enabled && !b._onEnabled && !b._destroyed && b._go.IsLive)
            {
                b._onEnabled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.IsLive) return;
            foreach (var c in go._components.ToArray())
            {
                if (!go.IsLive) return;
                if (c is MonoBehaviour b && !b._destroyed) Wake(b);
                else if (c is Animator an) an.Rebind();   // an animator starts its default state again
            }
            foreach (var child in go.transform._children.ToArray())
                if (go.IsLive && child.gameObject._activeSelf) Activate(child.gameObject);
        }

        // Stops the coroutines of every script on it and below, also of disabled ones, as Unity does.
        internal static void Deactivate(GameObject go, bool messages)
        {
            foreach (var c in go._components.ToArray())
                if (c is MonoBehaviour b)
                {
                    StopCoroutines(b);
                    Disable(b, messages);
                }
            foreach (var child in go.transform._children.ToArray())
                if (child.gameObject._activeSelf) Deactivate(child.gameObject, messages);
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b._go == null || !b._go.IsLive || b._destroyed) return;
            if (b.enabled) Wake(b);
            else Disable(b, true);
        }

        static void Disable(MonoBehaviour b, bool message)
        {
            if (!b._onEnabled) return;
            b._onEnabled = false;
            if (message) Call(b, "OnDisable");
        }

        internal static void SetInScene(GameObject go, bool inScene)
        {
            go._inScene = inScene;
            foreach (var c in go.transform._children) SetInScene(c.gameObject, inScene);
        }

        // Takes a registered prefab out of the scene: no more messages, not found.
        internal static void MakeAsset(GameObject go)
        {
            bool wasLive = go.IsLive;
            SetInScene(go, false);
            if (wasLive) Deactivate(go, false);
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject._keepOnLoad = true;
        }

        // ---- components ----

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            var b = new Bounds(t.TransformPoint(local.center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var e = local.extents;
                b.Encapsulate(t.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            }
            return b;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go._destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform)) ToRectTransform(go);
                return type.IsInstanceOfType(go.transform) ? go.transform : null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c._go = go;
            FillDefaults(c, 0);
            go._components.Add(c);
            if (c is MonoBehaviour b && go.IsLive) Wake(b);
            return c;
        }

        static void ToRectTransform(GameObject go)
        {
            var old = go.transform;
            var rt = new RectTransform { _go = go, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt._parent = old._parent;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
            foreach (var ch in old._children) { ch._parent = rt; rt._children.Add(ch); }
            go._components[0] = rt;
            old._destroyed = true;
        }

        // ---- frames ----

        static bool Running(MonoBehaviour b) => b._onEnabled && !b._destroyed;

        static void ForRunning(string message)
        {
            foreach (var b in Behaviours.ToArray())
                if (Running(b) && b._started) Call(b, message);
        }

        internal static void Step(float seconds)
        {
            InFrame = true;
            try
            {
                Time._unscaledDeltaTime = seconds;
                Time._deltaTime = seconds * Time.timeScale;
                Time._time += Time._deltaTime;
                Time._unscaledTime += seconds;
                Time.frameCount++;

                foreach (var b in Behaviours.ToArray())
                    if (Running(b) && !b._started) { b._started = true; Call(b, "Start"); }

                _fixedAccum += Time._deltaTime;
                Time._inFixed = true;
                // There is no cap here, so one long step runs every FixedUpdate it owes, whereas
                // Unity limits that catch-up through Time.maximumDeltaTime.
                while (Time.fixedDeltaTime > 0f && _fixedAccum >= Time.fixedDeltaTime)
                {
                    _fixedAccum -= Time.fixedDeltaTime;
                    ForRunning("FixedUpdate");
                }
                Time._inFixed = false;

                ForRunning("Update");
                ResumeCoroutines();
                ForRunning("LateUpdate");

                while (Pending.Count > 0)
                {
                    var list = Pending.ToArray();
                    Pending.Clear();
                    foreach (var o in list) DestroyNow(o);
                }
            }
            finally { InFrame = false; }
            var after = AfterFrame;
            AfterFrame = null;
            after?.Invoke();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner._destroyed || !owner._go.IsLive)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { _owner = owner };
            co._stack.Push(routine);
            Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in Coroutines)
                if (co._owner == owner) co._done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co._done)
            {
                var top = co._stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { co._done = true; Report(ex); break; }
                if (!moved)
                {
                    co._stack.Pop();
                    if (co._stack.Count == 0) co._done = true;
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested) { co._stack.Push(nested); continue; }
                // Any yielded value other than an IEnumerator, WaitForSeconds or Coroutine waits
                // one frame and resumes after Update, whereas Unity resumes WaitForFixedUpdate
                // after the physics step and WaitForEndOfFrame after rendering.
                co._wait = cur;
                co._frame = Time.frameCount;
                if (cur is WaitForSeconds w) co._until = Time.time + w._seconds;
                break;
            }
        }

        static void ResumeCoroutines()
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (co._done) continue;
                if (co._owner._destroyed || !co._owner._go.IsLive) { co._done = true; continue; }
                // A wait already due when it was yielded still resumes at the earliest in the next frame, as in Unity.
                if (Time.frameCount > co._frame && co._wait switch
                    {
                        WaitForSeconds _ => Time.time >= co._until,
                        Coroutine other => other._done,
                        _ => true
                    })
                    Advance(co);
            }
            Coroutines.RemoveAll(c => c._done);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj._destroyed || Pending.Contains(obj)) return;
            Pending.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj._destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.IsLive) Deactivate(go, true);
                    CallOnDestroy(go);
                    if (go._destroyed) return;
                    go.transform._parent?._children.Remove(go.transform);
                    go.transform._parent = null;
                    MarkDestroyed(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour b)
                    {
                        Disable(b, true);
                        if (b._awoken) Call(b, "OnDestroy");
                        StopCoroutines(b);
                        Behaviours.Remove(b);
                    }
                    c._go._components.Remove(c);
                    c._destroyed = true;
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (var c in go._components.ToArray())
                if (c is MonoBehaviour b && b._awoken && !b._destroyed) Call(b, "OnDestroy");
            foreach (var child in go.transform._children.ToArray()) CallOnDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            Objects.Remove(go);
            foreach (var c in go._components)
            {
                c._destroyed = true;
                if (c is MonoBehaviour b) Behaviours.Remove(b);
            }
            foreach (var child in go.transform._children) MarkDestroyed(child.gameObject);
        }

        // ---- scenes ----

        internal static void UnloadScene()
        {
            foreach (var go in Objects.ToArray())
                if (!go._destroyed && go._inScene && go.transform._parent == null && !go._keepOnLoad) DestroyNow(go);
        }

        // ---- Instantiate: copies serialized fields as Unity's serializer does ----

        // The copy is a root with the original's world pose (or the one given).
        internal static Object Clone(Object original, (Vector3 pos, Quaternion rot)? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // This is a shallow copy, so reference fields such as arrays, lists or a
                // material's texture table stay shared with the original, whereas Unity's
                // Instantiate copies the serialized data.
                var copy = (Object)CloneMethod.Invoke(original, null);
                copy._id = Object.NewId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(srcGo, map, pairs);
            foreach (var (s, d) in pairs) CopyFields(s, d, map, 0);
            root.name = srcGo.name + "(Clone)";

            var (pos, rot) = pose ?? (srcGo.transform.position, srcGo.transform.rotation);
            root.transform.position = pos;
            root.transform.rotation = rot;
            SetInScene(root, true);
            if (root.IsLive) Activate(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, false) { _inScene = false, _activeSelf = src._activeSelf, tag = src.tag, layer = src.layer };
            map[src] = go;
            foreach (var c in src._components)
            {
                if (c._destroyed) continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d._go = go;
                go._components.Add(d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var child in src.transform._children)
            {
                var cg = CloneTree(child.gameObject, map, pairs);
                cg.transform._parent = go.transform;
                go.transform._children.Add(cg.transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (FieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        list.Add(f);
            return FieldCache[type] = list.ToArray();
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(Events.UnityEventBase).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(object).Assembly) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }
        static bool IsElement(Type t) => !t.IsArray && !IsList(t) && IsSerializable(t);

        static bool IsPlainClass(Type t) => !t.IsValueType && !t.IsAbstract && t != typeof(string) && !t.IsArray && !IsList(t)
                                            && !typeof(Object).IsAssignableFrom(t) && IsSerializable(t);

        // Serialized fields are never null in Unity: strings, arrays, lists and [Serializable] classes get empty values.
        internal static object NewDefault(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (depth > 10) return null;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (!IsPlainClass(t)) return null;
            var o = Activator.CreateInstance(t, true);
            FillDefaults(o, depth + 1);
            return o;
        }

        internal static void FillDefaults(object o, int depth)
        {
            foreach (var f in SerializedFields(o.GetType()))
                if (!f.FieldType.IsValueType && f.GetValue(o) == null) f.SetValue(o, NewDefault(f.FieldType, depth));
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
        }

        static object CopyValue(object v, Type declared, Dictionary<object, object> map, int depth)
        {
            if (v == null) return declared.IsValueType ? null : NewDefault(declared, depth);
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            // The copy is an empty event, whereas Unity's copy keeps the persistent listeners set
            // in the editor.
            if (v is Events.UnityEventBase) return Activator.CreateInstance(t, true);   // run-time listeners stay behind, as in Unity
            if (t.IsArray)
            {
                var et = t.GetElementType();
                var a = (Array)v;
                var r = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1), i);
                return r;
            }
            if (IsList(t))
            {
                var et = t.GetGenericArguments()[0];
                var r = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) r.Add(CopyValue(item, et, map, depth + 1));
                return r;
            }
            if (depth > 10) return t.IsValueType ? v : null;
            var copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
