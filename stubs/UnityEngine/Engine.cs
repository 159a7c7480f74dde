// The stand-in engine's frame loop, in place of Unity's player: it sends the messages Unity
// sends (found by name on the most derived type, private ones too), resumes coroutines, tracks
// visibility, destroys at the end of the frame and loads scenes. StandIn is all the host gets
// beside Unity's own API: start on a first scene, run one frame, set the held keys, and tell an
// Animator which clip a trigger plays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class StandIn
	{
		/// <summary>
		/// Starts afresh on firstScene, with PlayerPrefs and saved files in dataFolder: the
		/// BeforeSceneLoad initializers run, the scene loads (SceneManager.sceneLoaded builds it),
		/// then the other [RuntimeInitializeOnLoadMethod] methods run.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Start(string firstScene, string dataFolder)
		{
			var assemblies = new List<Assembly> { Assembly.GetCallingAssembly() };
			assemblies.AddRange(assemblies[0].GetReferencedAssemblies().Select(Assembly.Load));
			Engine.Reset(dataFolder);
			Engine.RunInitializers(assemblies, RuntimeInitializeLoadType.BeforeSceneLoad);
			Engine.LoadScene(firstScene);
			Engine.RunInitializers(assemblies, RuntimeInitializeLoadType.AfterSceneLoad);
		}

		/// <summary>Runs one frame of 1/60 s; false once the game has quit.</summary>
		public static bool RunFrame() => Engine.RunFrame();

		/// <summary>The keyboard keys held from the next frame on, by Input System control name.</summary>
		public static void SetKeys(IEnumerable<string> keys) => Keyboard.current.SetHeld(keys);

		/// <summary>The clip that the trigger starts on the Animator, as its controller says in Unity.</summary>
		public static void SetClip(Animator animator, string trigger, AnimationClip clip) => animator.SetClip(trigger, clip);
	}

	enum Message { Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnBecameInvisible }

	static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static string pendingScene;
		static readonly Dictionary<Renderer, bool> visible = new Dictionary<Renderer, bool>();
		static readonly Dictionary<Type, MethodInfo[]> messageMethods = new Dictionary<Type, MethodInfo[]>();

		internal static void Reset(string dataFolder)
		{
			foreach (GameObject g in objects) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			visible.Clear();
			pendingScene = null;
			Time.frameCount = 0;
			Application.Reset(dataFolder);
			PlayerPrefs.Load();
			InputSystem.InputSystem.Reset();
		}

		internal static void RunInitializers(IEnumerable<Assembly> assemblies, RuntimeInitializeLoadType when)
		{
			const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (MethodInfo m in assemblies.SelectMany(a => a.GetTypes()).SelectMany(t => t.GetMethods(flags))) {
				var attribute = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
				if (attribute == null || attribute.loadType != when) continue;
				try {
					m.Invoke(null, null);
				} catch (TargetInvocationException e) {
					Debug.LogError(m.Name + ": " + e.InnerException);
				}
			}
		}

		internal static IEnumerable<GameObject> AllActive() => objects.Where(g => !g.destroyed && g.activeInHierarchy);

		internal static void Send(MonoBehaviour mb, Message message)
		{
			mb.messages ??= new Action[Enum.GetValues<Message>().Length];
			Action action = mb.messages[(int)message];
			if (action == null) {
				MethodInfo m = MessageMethods(mb.GetType())[(int)message];
				if (m == null) return;
				action = mb.messages[(int)message] = m.CreateDelegate<Action>(mb);
			}
			try {
				action();
			} catch (Exception e) {
				Debug.LogError(mb.GetType().Name + "." + message + ": " + e);
			}
		}

		static MethodInfo[] MessageMethods(Type type)
		{
			if (messageMethods.TryGetValue(type, out MethodInfo[] found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			var methods = new MethodInfo[Enum.GetValues<Message>().Length];
			foreach (Message message in Enum.GetValues<Message>()) {
				for (Type t = type; t != typeof(MonoBehaviour) && methods[(int)message] == null; t = t.BaseType) {
					methods[(int)message] = t.GetMethod(message.ToString(), flags, null, Type.EmptyTypes, null);
				}
			}
			return messageMethods[type] = methods;
		}

		/// <summary>Awake on first activation, then OnEnable when enabled.</summary>
		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) {
				mb.awoken = true;
				Send(mb, Message.Awake);
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, Message.OnEnable);
		}

		/// <summary>Sends what an object and its active children get when they turn on or off.</summary>
		internal static void Activate(GameObject g, bool active)
		{
			if (g.activeInHierarchy != active) return;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) {
				if (active) {
					Wake(mb);
				} else {
					if (mb.awoken && mb.enabled) Send(mb, Message.OnDisable);
					mb.routines.Clear();
				}
			}
			foreach (Transform child in g.transform.children.ToArray()) {
				if (child.gameObject.activeSelf) Activate(child.gameObject, active);
			}
		}

		static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

		internal static bool RunFrame()
		{
			if (Application.quit) return false;
			Time.frameCount++;
			InputSystem.InputSystem.Update();

			MonoBehaviour[] frame = behaviours.ToArray();
			foreach (MonoBehaviour mb in frame) {
				if (!mb.started && Runs(mb)) {
					mb.started = true;
					Send(mb, Message.Start);
				}
			}
			foreach (MonoBehaviour mb in frame) {
				if (mb.started && Runs(mb)) Send(mb, Message.Update);
			}
			foreach (MonoBehaviour mb in frame) {
				if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
				foreach (Routine r in mb.routines.ToArray()) {
					if (r.Due && mb.routines.Contains(r)) r.Step(mb);
				}
			}
			foreach (MonoBehaviour mb in frame) {
				if (mb.started && Runs(mb)) Send(mb, Message.LateUpdate);
			}
			TrackVisibility();
			DestroyPending();
			if (pendingScene != null) LoadScene(pendingScene);
			return !Application.quit;
		}

		static void TrackVisibility()
		{
			foreach (GameObject g in objects.ToArray()) {
				if (g.destroyed) continue;
				foreach (Renderer r in g.components.OfType<Renderer>().ToArray()) {
					bool now = r.isVisible;
					if (visible.TryGetValue(r, out bool before) && before && !now) {
						foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) {
							Send(mb, Message.OnBecameInvisible);
						}
					}
					visible[r] = now;
				}
			}
		}

		internal static void DestroyPending()
		{
			while (pendingDestroy.Count > 0) {
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) {
					if (o.destroyed) continue;
					if (o is GameObject g) DestroyNow(g); else DestroyNow((Component)o);
				}
			}
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(mb => mb.destroyed);
			foreach (Renderer r in visible.Keys.Where(r => r.destroyed).ToArray()) visible.Remove(r);
		}

		static void DestroyNow(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in g.components.ToArray()) DestroyNow(c);
			g.destroyed = true;
			g.transform.Detach();
		}

		static void DestroyNow(Component c)
		{
			if (c is MonoBehaviour mb) {
				if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, Message.OnDisable);
				if (mb.awoken) Send(mb, Message.OnDestroy);
				mb.routines.Clear();
			}
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		/// <summary>Everything not kept by DontDestroyOnLoad goes, then the host builds the scene.</summary>
		internal static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (GameObject g in objects.ToArray()) {
				if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
			}
			DestroyPending();
			SceneManager.RaiseLoaded(name);
		}
	}
}
