// Stand-in for Unity's Input System package: a keyboard whose held keys the host sets each frame,
// action assets read from the package's JSON format (maps, actions, bindings with groups and ids,
// 2D-vector composites), binding overrides saved and loaded as JSON, and interactive rebinding
// that takes the next key pressed. No other device is attached.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem.Utilities
{
	public struct ReadOnlyArray<TValue> : IEnumerable<TValue>
	{
		readonly TValue[] array;

		public ReadOnlyArray(TValue[] array) { this.array = array; }

		public int Count => array?.Length ?? 0;

		public TValue this[int index] => array[index];

		public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(array ?? new TValue[0])).GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}

namespace UnityEngine.InputSystem.Controls
{
	public class ButtonControl : InputControl
	{
		public bool wasPressedThisFrame => Keyboard.current.WasPressed(name);
	}

	public class KeyControl : ButtonControl
	{
	}
}

namespace UnityEngine.InputSystem
{
	public class InputControl
	{
		public string name { get; internal set; }
	}

	public class Keyboard
	{
		// Control names as the Input System spells them; keys are matched without regard to case.
		static readonly string[] keyNames = "abcdefghijklmnopqrstuvwxyz".Select(c => c.ToString())
			.Concat(Enumerable.Range(0, 10).Select(i => "digit" + i))
			.Concat(new[] { "enter", "escape", "space", "tab", "backspace", "upArrow", "downArrow", "leftArrow",
				"rightArrow", "leftShift", "rightShift", "leftCtrl", "rightCtrl" }).ToArray();

		List<string> next = new List<string>();
		List<string> held = new List<string>();
		List<string> before = new List<string>();

		/// <summary>
		/// Always set here, while Unity's Keyboard.current is null until a keyboard has been added.
		/// </summary>
		public static Keyboard current { get; } = new Keyboard();

		/// <summary>
		/// Builds a new control on each read, whereas Unity's keyboard hands back the same control
		/// object every time.
		/// </summary>
		public KeyControl qKey => new KeyControl { name = "q" };

		internal void SetHeld(IEnumerable<string> keys) =>
			next = keys.Select(k => keyNames.FirstOrDefault(n => n.Equals(k, StringComparison.OrdinalIgnoreCase)) ?? k).ToList();

		internal void Update()
		{
			before = held;
			held = next.ToList();
		}

		internal void Reset() => next = held = before = new List<string>();

		internal bool IsHeld(string key) => held.Contains(key, StringComparer.OrdinalIgnoreCase);

		internal bool WasPressed(string key) => IsHeld(key) && !before.Contains(key, StringComparer.OrdinalIgnoreCase);

		internal IEnumerable<string> NewlyPressed => held.Where(WasPressed);

		/// <summary>Whether a binding path such as "&lt;Keyboard&gt;/z" names a held key.</summary>
		internal bool IsHeldPath(string path)
		{
			const string prefix = "<Keyboard>/";
			return path != null && path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && IsHeld(path.Substring(prefix.Length));
		}
	}

	public class InputSettings
	{
		public float defaultButtonPressPoint { get; set; } = 0.5f;
	}

	public static class InputSystem
	{
		internal static readonly List<InputActionRebindingExtensions.RebindingOperation> rebindings =
			new List<InputActionRebindingExtensions.RebindingOperation>();

		public static InputSettings settings { get; } = new InputSettings();

		internal static void Reset()
		{
			Keyboard.current.Reset();
			rebindings.Clear();
		}

		internal static void Update()
		{
			Keyboard.current.Update();
			foreach (var operation in rebindings.ToArray()) operation.Update();
		}
	}

	public struct InputBinding
	{
		public enum DisplayStringOptions { None = 0 }

		public string name { get; set; }
		public Guid id { get; set; }
		public string path { get; set; }
		public string overridePath { get; set; }
		public string groups { get; set; }
		public string action { get; set; }
		public bool isComposite { get; set; }
		public bool isPartOfComposite { get; set; }

		public string effectivePath => string.IsNullOrEmpty(overridePath) ? path : overridePath;

		/// <summary>The control's name in words, e.g. "&lt;Keyboard&gt;/upArrow" reads "Up Arrow".</summary>
		public string ToDisplayString(DisplayStringOptions options = default, InputControl control = null)
		{
			// Builds the text from the path alone and ignores options and control, so
			// "<Keyboard>/digit1" gives "Digit1", whereas Unity shows the key's display name, "1".
			string last = effectivePath.Substring(effectivePath.LastIndexOf('/') + 1);
			var words = new System.Text.StringBuilder();
			foreach (char c in last) {
				if (char.IsUpper(c) && words.Length > 0) words.Append(' ');
				words.Append(words.Length == 0 || words[words.Length - 1] == ' ' ? char.ToUpperInvariant(c) : c);
			}
			return words.ToString();
		}
	}

	public class InputAction
	{
		internal InputBinding[] bindingArray = new InputBinding[0];
		internal InputActionMap map;

		public string name { get; internal set; }
		public Guid id { get; internal set; }

		public ReadOnlyArray<InputBinding> bindings => new ReadOnlyArray<InputBinding>(bindingArray);

		public TValue ReadValue<TValue>() where TValue : struct
		{
			if (!map.enabled) return default;
			// Only Vector2 and float are read and any other type gives default, whereas Unity
			// throws when the type does not match the action's controls.
			if (typeof(TValue) == typeof(Vector2)) return (TValue)(object)ReadVector();
			if (typeof(TValue) == typeof(float)) return (TValue)(object)ReadButton();
			return default;
		}

		public bool IsPressed() =>
			map.enabled && Math.Max(ReadButton(), ((Vector3)ReadVector()).magnitude) >= InputSystem.settings.defaultButtonPressPoint;

		float ReadButton() =>
			bindingArray.Any(b => !b.isComposite && !b.isPartOfComposite && Keyboard.current.IsHeldPath(b.effectivePath)) ? 1 : 0;

		// A 2D-vector composite reads its up, down, left and right parts as whole steps.
		Vector2 ReadVector()
		{
			// Up and right held together give (1, 1), of length about 1.41, while Unity's
			// 2D-vector composite normalizes that to about (0.71, 0.71) by default.
			Vector2 result = Vector2.zero;
			for (int i = 0; i < bindingArray.Length; i++) {
				if (!bindingArray[i].isComposite) continue;
				var v = Vector2.zero;
				for (int j = i + 1; j < bindingArray.Length && bindingArray[j].isPartOfComposite; j++) {
					if (!Keyboard.current.IsHeldPath(bindingArray[j].effectivePath)) continue;
					switch (bindingArray[j].name) {
						case "up": v.y += 1; break;
						case "down": v.y -= 1; break;
						case "left": v.x -= 1; break;
						case "right": v.x += 1; break;
					}
				}
				if (((Vector3)v).magnitude > ((Vector3)result).magnitude) result = v;
			}
			return result;
		}
	}

	public class InputActionMap
	{
		internal readonly List<InputAction> actions = new List<InputAction>();
		internal bool enabled;

		public string name { get; internal set; }
	}

	public interface IInputActionCollection : IEnumerable<InputAction>
	{
		void Enable();
		void Disable();
	}

	public interface IInputActionCollection2 : IInputActionCollection
	{
	}

	public class InputActionAsset : ScriptableObject, IInputActionCollection2
	{
		readonly List<InputActionMap> maps = new List<InputActionMap>();

		public bool enabled => maps.Any(m => m.enabled);

		/// <summary>An asset from the Input System's JSON: maps, their actions and bindings.</summary>
		public static InputActionAsset FromJson(string json)
		{
			var asset = new InputActionAsset();
			using JsonDocument doc = JsonDocument.Parse(json);
			asset.name = Text(doc.RootElement, "name");
			foreach (JsonElement m in doc.RootElement.GetProperty("maps").EnumerateArray()) {
				var map = new InputActionMap { name = Text(m, "name") };
				foreach (JsonElement a in m.GetProperty("actions").EnumerateArray()) {
					map.actions.Add(new InputAction { name = Text(a, "name"), id = Guid.Parse(Text(a, "id")), map = map });
				}
				// Processors, interactions, composite parameters and control schemes are not read
				// from the JSON, so none of them takes effect as it would in Unity.
				InputBinding[] bindings = m.GetProperty("bindings").EnumerateArray().Select(b => new InputBinding {
					name = Text(b, "name"), id = Guid.Parse(Text(b, "id")), path = Text(b, "path"), groups = Text(b, "groups"),
					action = Text(b, "action"), isComposite = Flag(b, "isComposite"), isPartOfComposite = Flag(b, "isPartOfComposite"),
				}).ToArray();
				foreach (InputAction action in map.actions) {
					action.bindingArray = bindings.Where(b => b.action == action.name).ToArray();
				}
				asset.maps.Add(map);
			}
			return asset;
		}

		static string Text(JsonElement e, string property) => e.TryGetProperty(property, out JsonElement v) ? v.GetString() : "";

		static bool Flag(JsonElement e, string property) => e.TryGetProperty(property, out JsonElement v) && v.GetBoolean();

		/// <summary>By name, or "Map/Action"; null when there is none, unless asked to throw.</summary>
		public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
		{
			// Compares names with case and never matches an id, while Unity ignores case and also
			// accepts an action's id.
			InputAction found = this.FirstOrDefault(a => a.name == actionNameOrId || a.map.name + "/" + a.name == actionNameOrId);
			if (found == null && throwIfNotFound) throw new ArgumentException("No action " + actionNameOrId);
			return found;
		}

		public void Enable() => maps.ForEach(m => m.enabled = true);

		public void Disable() => maps.ForEach(m => m.enabled = false);

		public IEnumerator<InputAction> GetEnumerator() => maps.SelectMany(m => m.actions).GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public static class InputActionRebindingExtensions
	{
		public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path) =>
			action.bindingArray[bindingIndex].overridePath = path;

		public static void RemoveAllBindingOverrides(this IInputActionCollection2 actions)
		{
			foreach (InputAction action in actions) {
				for (int i = 0; i < action.bindingArray.Length; i++) action.bindingArray[i].overridePath = null;
			}
		}

		public static string SaveBindingOverridesAsJson(this IInputActionCollection2 actions) =>
			JsonSerializer.Serialize(new {
				bindings = actions.SelectMany(a => a.bindingArray.Where(b => !string.IsNullOrEmpty(b.overridePath))
					.Select(b => new { action = a.map.name + "/" + a.name, id = b.id.ToString(), path = b.overridePath })).ToArray(),
			}, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });

		/// <summary>Applies saved overrides to the bindings with their ids; an empty string loads nothing.</summary>
		public static void LoadBindingOverridesFromJson(this IInputActionCollection2 actions, string json, bool removeExisting = true)
		{
			if (removeExisting) actions.RemoveAllBindingOverrides();
			if (string.IsNullOrEmpty(json)) return;
			using JsonDocument doc = JsonDocument.Parse(json);
			foreach (JsonElement entry in doc.RootElement.GetProperty("bindings").EnumerateArray()) {
				var id = Guid.Parse(entry.GetProperty("id").GetString());
				foreach (InputAction action in actions) {
					for (int i = 0; i < action.bindingArray.Length; i++) {
						if (action.bindingArray[i].id == id) action.bindingArray[i].overridePath = entry.GetProperty("path").GetString();
					}
				}
			}
		}

		public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex = -1) =>
			new RebindingOperation { action = action, bindingIndex = bindingIndex };

		/// <summary>
		/// Takes the next key pressed after Start for the binding: the canceling path cancels,
		/// another key becomes the binding's override once the wait for another has passed.
		/// </summary>
		public sealed class RebindingOperation : IDisposable
		{
			internal InputAction action;
			internal int bindingIndex;
			string cancelPath;
			float wait;
			string candidate;
			float matchTime;
			Action<RebindingOperation> onCancel;
			Action<RebindingOperation> onComplete;

			public RebindingOperation WithCancelingThrough(string binding) { cancelPath = binding; return this; }

			public RebindingOperation OnMatchWaitForAnother(float seconds) { wait = seconds; return this; }

			public RebindingOperation OnCancel(Action<RebindingOperation> callback) { onCancel = callback; return this; }

			public RebindingOperation OnComplete(Action<RebindingOperation> callback) { onComplete = callback; return this; }

			public RebindingOperation Start()
			{
				InputSystem.rebindings.Add(this);
				return this;
			}

			public void Dispose() => InputSystem.rebindings.Remove(this);

			internal void Update()
			{
				// Once a candidate is taken, later keys are ignored until the wait ends; Unity
				// instead takes a newly actuated control as the candidate and starts the wait
				// again.
				if (candidate == null) {
					string key = Keyboard.current.NewlyPressed.FirstOrDefault();
					if (key == null) return;
					candidate = "<Keyboard>/" + key;
					matchTime = Time.time;
					if (string.Equals(candidate, cancelPath, StringComparison.OrdinalIgnoreCase)) {
						Dispose();
						onCancel?.Invoke(this);
						return;
					}
				}
				if (Time.time >= matchTime + wait) {
					action.ApplyBindingOverride(bindingIndex, candidate);
					Dispose();
					onComplete?.Invoke(this);
				}
			}
		}
	}
}
