// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): objects with names, active states, components and one Transform, the messages that
// Unity sends by name, coroutines and Invoke. Plain: it keeps what the game's scripts set and read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return id; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// A destroyed object compares equal to null, as in Unity.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return id; }

		/// <summary>
		/// Destruction takes effect at once: the object reads as null and leaves its object's
		/// components before Destroy returns, while Unity waits until the end of the current frame.
		/// A Transform is removed here like any other component, whereas Unity refuses to destroy
		/// one.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go) go.DestroyNow();
			else if (obj is Component c) c.gameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return go.Clone();
			if (original is Component c) return FindCopy(c, c.gameObject.Clone());
			// An object that is neither a GameObject nor a Component is copied field by field and
			// keeps its instance ID, while Unity gives the copy a new one.
			return (Object)original.MemberwiseClone();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Instantiate(original);
			var t = copy is GameObject go ? go.transform : (copy as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		static Component FindCopy(Component original, GameObject copy)
		{
			return copy.components[original.gameObject.components.IndexOf(original)];
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { owner = this });
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			var before = Hierarchy().Where(g => g.activeInHierarchy).ToList();
			active = value;
			foreach (var g in Hierarchy())
			{
				bool was = before.Contains(g);
				if (!was && g.activeInHierarchy) g.Activated();
				else if (was && !g.activeInHierarchy) g.Deactivated();
			}
		}

		internal IEnumerable<GameObject> Hierarchy()
		{
			yield return this;
			foreach (var child in transform.children.ToList())
				foreach (var g in child.gameObject.Hierarchy())
					yield return g;
		}

		internal void Activated()
		{
			foreach (var b in components.OfType<Behaviour>().ToList())
				b.Activate();
		}

		internal void Deactivated()
		{
			foreach (var b in components.OfType<Behaviour>().ToList())
			{
				if (b.awoken && b.enabled) b.SendLifeMessage("OnDisable");
				if (b is MonoBehaviour mb) mb.StopAllCoroutines();
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
			if (c is Behaviour b && activeInHierarchy) b.Activate();
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			if (c is Behaviour b && b.awoken && b.enabled && activeInHierarchy) b.SendLifeMessage("OnDisable");
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			c.destroyed = true;
			components.Remove(c);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Hierarchy().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		/// <summary>
		/// A name that no script on the object defines is skipped silently, while Unity's
		/// SendMessage logs an error by default when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var mb in components.OfType<MonoBehaviour>().ToList())
				mb.CallMessage(methodName, value);
		}

		/// <summary>Finds an active object by name, or by a path "root/child" from a root.</summary>
		public static GameObject Find(string name)
		{
			var path = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (var go in Engine.objects.ToList())
			{
				if (!go.activeInHierarchy || go.name != path[0]) continue;
				if (path.Length == 1) return go;
				if (go.transform.parent != null) continue;
				var t = go.transform.Find(path[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		internal void DestroyNow()
		{
			if (activeInHierarchy) SetActive(false);
			foreach (var g in Hierarchy().ToList())
			{
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
					if (mb.awoken) mb.SendLifeMessage("OnDestroy");
				foreach (var c in g.components) c.destroyed = true;
				g.destroyed = true;
				Engine.objects.Remove(g);
			}
			transform.SetParent(null, false);
		}

		/// <summary>A deep copy of this hierarchy; references inside it point at the copies.</summary>
		internal GameObject Clone()
		{
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(this, null, map);
			foreach (var pair in map.ToList())
				if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
			if (copy.activeInHierarchy)
				foreach (var g in copy.Hierarchy().Where(g => g.activeInHierarchy).ToList())
					g.Activated();
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			go.active = source.active;
			map[source] = go;
			var t = go.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (parent != null) t.SetParent(parent, false);
			map[source.transform] = t;
			foreach (var c in source.components.Skip(1))
			{
				var cc = c.CloneComponent();
				cc.owner = go;
				go.components.Add(cc);
				if (cc is MonoBehaviour mb) Engine.behaviours.Add(mb);
				map[c] = cc;
			}
			foreach (var child in source.transform.children.ToList())
				CloneTree(child.gameObject, t, map);
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (var type = c.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var value = f.GetValue(c);
					if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
					else if (value is Array array && !(value is string))
					{
						var copy = (Array)array.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var m)) copy.SetValue(m, i);
						f.SetValue(c, copy);
					}
					else if (value is IList list && value.GetType().IsGenericType && f.FieldType.IsGenericType)
					{
						var copy = (IList)Activator.CreateInstance(value.GetType());
						foreach (var e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out var m) ? m : e);
						f.SetValue(c, copy);
					}
				}
			}
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }

		internal virtual Component CloneComponent()
		{
			// Copies every field, private and unserialized ones included, and the instance ID with
			// them, so a cloned component shares GetInstanceID and its hash code with the
			// original. Unity's Instantiate copies only serialized fields and gives each copy a
			// new ID.
			var c = (Component)MemberwiseClone();
			c.ResetClone();
			return c;
		}

		internal virtual void ResetClone() { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (!awoken || !gameObject.activeInHierarchy) return;
				SendLifeMessage(value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }

		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				SendLifeMessage("Awake");
			}
			if (isEnabled && gameObject.activeInHierarchy) SendLifeMessage("OnEnable");
		}

		internal virtual void SendLifeMessage(string message) { }

		internal override void ResetClone() { awoken = false; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal List<Coroutine> running = new List<Coroutine>();

		internal override void ResetClone()
		{
			base.ResetClone();
			started = false;
			running = new List<Coroutine>();
		}

		internal override void SendLifeMessage(string message) { CallMessage(message, null); }

		internal static MethodInfo FindMethod(Type type, string name, bool withValue)
		{
			for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == (withValue ? 1 : 0)) return m;
			}
			return null;
		}

		/// <summary>Calls a method by name, as Unity's messages do; an IEnumerator result runs as a coroutine.</summary>
		internal void CallMessage(string name, object value)
		{
			var m = value != null ? FindMethod(GetType(), name, true) ?? FindMethod(GetType(), name, false) : FindMethod(GetType(), name, false) ?? FindMethod(GetType(), name, true);
			if (m == null) return;
			object result;
			try
			{
				result = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return;
			}
			if (result is IEnumerator routine) StartCoroutine(routine);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine, null);
			running.Add(co);
			co.Advance();
			return co;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = FindMethod(GetType(), methodName, value != null) ?? FindMethod(GetType(), methodName, false);
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			var co = new Coroutine(this, routine, methodName);
			running.Add(co);
			co.Advance();
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var co in running.Where(c => c.methodName == methodName).ToList()) co.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var co in running.Where(c => c.routine == routine).ToList()) co.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (var co in running.ToList()) co.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time });
		}

		public void CancelInvoke()
		{
			Engine.invokes.RemoveAll(i => i.target == this);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.invokes.Any(i => i.target == this && i.method == methodName);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine: a stack of enumerators advanced on the engine's frames.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		int resumeFrame;
		float resumeTime;
		Coroutine waitFor;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal bool Ready
		{
			get { return !done && Time.frameCount >= resumeFrame && Time.time >= resumeTime && (waitFor == null || waitFor.done); }
		}

		internal void Stop()
		{
			done = true;
			owner.running.Remove(this);
		}

		internal void Advance()
		{
			waitFor = null;
			while (!done)
			{
				var top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) Stop();
					continue;
				}
				resumeFrame = Time.frameCount + 1;
				resumeTime = 0;
				switch (top.Current)
				{
					case WaitForSeconds wait:
						resumeTime = Time.time + wait.seconds;
						return;
					case Coroutine inner:
						waitFor = inner;
						if (inner.done) continue;
						return;
					case IEnumerator nested:
						stack.Push(nested);
						continue;
					default:
						return;
				}
			}
		}
	}
}
