// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour: activation with
// Awake/OnEnable/OnDisable, components, and coroutines that the frame loop (Engine.cs) resumes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		bool active;

		public Transform transform { get; }
		public int layer { get; set; }

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool active)
		{
			this.name = name;
			this.active = active;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy) Engine.Activate(this, !before);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
		}

		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			list.AddRange(g.components.OfType<T>());
			foreach (Transform child in g.transform.children) Collect(child.gameObject, includeInactive, list);
		}

		/// <summary>
		/// Matches the whole name only, whereas Unity also accepts a path of parent names split by
		/// '/'.
		/// </summary>
		public static GameObject Find(string name) => Engine.AllActive().FirstOrDefault(g => g.name == name);
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;

		public T GetComponent<T>() => go.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy) {
					Engine.Send(mb, value ? Message.OnEnable : Message.OnDisable);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal Action[] messages;
		internal readonly List<Routine> routines = new List<Routine>();

		// Runs at once up to its first yield, as in Unity; the frame loop resumes it after Update.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var r = new Routine { body = routine };
			routines.Add(r);
			r.Step(this);
			// The handle carries nothing, so this one routine cannot be stopped on its own, unlike
			// Unity, where the handle can be passed to StopCoroutine.
			return new Coroutine();
		}

		public void StopAllCoroutines() => routines.Clear();
	}

	public sealed class Coroutine
	{
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	sealed class Routine
	{
		internal IEnumerator body;
		internal int frame;
		internal float resumeTime;

		internal void Step(MonoBehaviour owner)
		{
			bool more;
			try {
				more = body.MoveNext();
			} catch (Exception e) {
				Debug.LogError(owner.GetType().Name + " coroutine: " + e);
				more = false;
			}
			if (!more) {
				owner.routines.Remove(this);
				return;
			}
			frame = Time.frameCount;
			// Any yield other than WaitForSeconds waits one frame here, a nested coroutine
			// included, whereas Unity waits for a yielded coroutine to finish.
			resumeTime = body.Current is WaitForSeconds w ? Time.time + w.seconds - 1e-4f : 0;
		}

		internal bool Due => frame < Time.frameCount && Time.time >= resumeTime;
	}
}
