// Stand-in for Unity's player loop: object lifetime, messages, invokes, coroutines, frames and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal class PendingInvoke { public MonoBehaviour owner; public string method; public float due; }

	internal static class Engine
	{
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();
		public static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		public static int frame;

		// ---- messages ----
		public static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (methods.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}

		public static bool Call(MonoBehaviour target, string name, object arg = null)
		{
			var m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			// An exception thrown inside a message is rethrown here and ends the whole frame,
			// whereas Unity logs it and carries on with the other components.
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}

		// ---- activation ----
		public static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
		{
			return root.transform.Descendants(true).Select(t => new KeyValuePair<GameObject, bool>(t.gameObject, t.gameObject.activeInHierarchy)).ToList();
		}

		public static void SendActivation(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (var pair in before)
			{
				var go = pair.Key;
				bool now = go.activeInHierarchy;
				if (now == pair.Value || go.destroyed) continue;
				if (now) Activate(go);
				else
				{
					foreach (var c in go.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Call(mb, "OnDisable");
					Coroutines.Where(c => c.owner != null && c.owner.gameObject == go).ToList().ForEach(c => c.done = true);
					Invokes.RemoveAll(i => i.owner.gameObject == go);
				}
			}
		}

		public static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray()) if (!c.destroyed && go.activeInHierarchy) Wake(c);
		}

		public static void Wake(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { Call(mb, "OnEnable"); QueueStart(mb); }
		}

		public static void QueueStart(MonoBehaviour mb) { if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb); }

		// Components disabled or inactive now are queued again when they are enabled or activated.
		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				var list = pendingStart.ToList();
				pendingStart.Clear();
				foreach (var mb in list)
					if (mb && !mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
			}
		}

		public static void ReplaceTransform(GameObject go)
		{
			var old = go.transform;
			var rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
			rt.Attach(go);
			go.transform = rt;
			go.components[go.components.IndexOf(old)] = rt;
			var parent = old.parent;
			old.SetParent(null, false);
			rt.SetParent(parent, false);
			foreach (var child in old.children.ToList()) child.SetParent(rt, false);
		}

		public static string PathOf(GameObject go) { return go.transform.parent == null ? "/" + go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name; }

		// ---- destroy ----
		public static void QueueDestroy(Object obj, float t) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		public static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				bool wasActive = go.activeInHierarchy;
				foreach (var c in go.components.ToArray()) DestroyComponent(c, wasActive);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				Objects.Remove(go);
			}
			else if (obj is Component comp)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				DestroyComponent(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool wasActive)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (wasActive && mb.awoken && mb.enabled) Call(mb, "OnDisable");
				if (mb.awoken) Call(mb, "OnDestroy");
				Coroutines.Where(x => x.owner == mb).ToList().ForEach(x => x.done = true);
				Invokes.RemoveAll(i => i.owner == mb);
			}
			c.destroyed = true;
		}

		// ---- invokes ----
		public static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			Invokes.Add(new PendingInvoke { owner = owner, method = method, due = Time.time + time });
		}

		static void RunInvokes()
		{
			foreach (var inv in Invokes.Where(i => i.due <= Time.time + 1e-5f).OrderBy(i => i.due).ToList())
			{
				if (!Invokes.Contains(inv)) continue;
				Invokes.Remove(inv);
				if (inv.owner) Call(inv.owner, inv.method);
			}
		}

		// ---- coroutines ----
		public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, methodName = name };
			co.stack.Push(routine);
			Coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool more = top.MoveNext();
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitingOn = y;
				co.startFrame = frame;
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object y = co.waitingOn;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (co.startFrame == frame) return false;
			if (y is WaitForSeconds) return Time.time >= co.resumeAt - 1e-5f;
			if (y is Coroutine other) return other.done;
			if (y is WWW www) return www.isDone;
			if (y is AsyncOperation op) return op.isDone;
			if (y is CustomYieldInstruction custom) return !custom.keepWaiting;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in Coroutines.ToList())
			{
				if (co.done || !Ready(co, endOfFrame)) continue;
				co.waitingOn = null;
				Step(co);
			}
			Coroutines.RemoveAll(c => c.done);
		}

		// ---- instantiate ----
		public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var srcGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(srcGo, map);
			copy.name = srcGo.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			foreach (var t in copy.transform.Descendants(true).ToList()) if (t.gameObject.activeInHierarchy) Activate(t.gameObject);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			var st = src.transform;
			go.transform.localPosition = st.localPosition;
			go.transform.localRotation = st.localRotation;
			go.transform.localScale = st.localScale;
			if (st is RectTransform srt) { var rt = (RectTransform)go.transform; rt.sizeDelta = srt.sizeDelta; rt.pivot = srt.pivot; }
			if (!src.activeSelf) go.SetActive(false);
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.Attach(go);
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (var child in st.children.ToList())
			{
				var cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(go.transform, false);
			}
			return go;
		}

		static readonly Type[] baseTypes = { typeof(Object), typeof(Component), typeof(MonoBehaviour) };

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Every instance field is copied, including private fields that are not serialized;
			// Unity's Instantiate copies only serialized fields and leaves the others at their
			// defaults.
			for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (baseTypes.Contains(t)) continue;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Like Unity, delegates (event handlers) are not copied: the copy subscribes on its own.
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (value is Array arr && !(value is string))
			{
				var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other reference, such as an instance of a plain [Serializable] class, ends up
			// shared by the original and the copy, whereas Unity gives the copy its own deep copy.
			return value;
		}

		// ---- frames ----
		public static void Frame(float dt)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.unscaledDeltaTime = dt;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			AsyncOperation.Advance();
			RunStarts();
			Input.SendMouseEvents();
			foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
			RunCoroutines(true);
			foreach (var pair in pendingDestroy.Where(p => p.Value <= Time.time + 1e-5f).ToList())
			{
				pendingDestroy.Remove(pair);
				if (pair.Key) DestroyNow(pair.Key);
			}
			Levels.ProcessQueued();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in Objects.ToArray()) foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		public static void Reset()
		{
			for (int i = 0; i < 3 && Objects.Count > 0; i++)
				foreach (var go in Objects.ToList()) if (go.transform.parent == null || go.transform.parent.gameObject.destroyed) DestroyNow(go);
			Objects.Clear();
			Invokes.Clear();
			Coroutines.Clear();
			pendingStart.Clear();
			pendingDestroy.Clear();
			Time.time = 0;
			Time.timeScale = 1;
		}
	}
}
