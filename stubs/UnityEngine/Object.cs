// Stand-in for Unity's Object and ScriptableObject: destroyed objects equal null, Destroy waits
// for the end of the frame, and Instantiate copies serialized fields as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public string name {
			get { return this is Component c ? c.gameObject.name : objectName; }
			set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
		}

		static bool Alive(Object o) => o is not null && !o.destroyed;

		public static implicit operator bool(Object o) => Alive(o);

		public static bool operator ==(Object a, Object b)
		{
			bool aAlive = Alive(a), bAlive = Alive(b);
			return (aAlive && bAlive) ? ReferenceEquals(a, b) : aAlive == bAlive;
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);

		public override int GetHashCode() => base.GetHashCode();

		public override string ToString() => name + " (" + GetType().Name + ")";

		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is ScriptableObject) {
				var copy = (T)Activator.CreateInstance(original.GetType(), true);
				copy.objectName = original.objectName + "(Clone)";
				Serialization.CopyFields(original, copy, new Dictionary<Object, Object> { [original] = copy });
				return copy;
			}
			GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = Serialization.CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			Engine.Activate(clone, true);
			return (T)map[original];
		}

		public static void Destroy(Object obj)
		{
			if (!Alive(obj)) return;
			if (obj is GameObject || obj is Component) {
				Engine.pendingDestroy.Add(obj);
			} else {
				// Objects other than GameObjects and components, such as a ScriptableObject, count
				// as destroyed at once here, while Unity delays every Destroy until after the
				// current Update loop.
				obj.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : (GameObject)target;
			// Called on a child, this stub keeps the child's whole root across loads, whereas
			// Unity's DontDestroyOnLoad works only for root objects and components on them.
			go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) =>
			Engine.AllActive().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.AllActive().SelectMany(g => g.components).OfType<T>().ToArray();
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only the constructor runs here; Unity's CreateInstance also calls the new object's Awake
		/// and OnEnable.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
	}

	/// <summary>
	/// Unity's rules for what Instantiate copies: public or [SerializeField] fields that are not
	/// static, readonly or [NonSerialized], of plain, Unity object, [Serializable], list or array
	/// types. References into the cloned hierarchy are pointed at the clones.
	/// </summary>
	static class Serialization
	{
		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = BuildTree(source, map);
			foreach (var pair in map.ToArray()) {
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
			}
			return clone;
		}

		static GameObject BuildTree(GameObject source, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name, source.activeSelf);
			clone.layer = source.layer;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.CopyLocal(source.transform);
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToArray()) {
				BuildTree(child.gameObject, map).transform.AttachTo(clone.transform);
			}
			return clone;
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (IsSerialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static bool IsSerialized(FieldInfo f) =>
			!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) &&
			(f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType);

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			return !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType &&
				t.Assembly != typeof(object).Assembly;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			switch (value) {
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case string:
					return value;
				case Array array: {
					var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
					return copy;
				}
				case IList list: {
					var copy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list) copy.Add(CopyValue(item, map));
					return copy;
				}
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum) return value;
			object result = type.IsValueType ? value : Activator.CreateInstance(type, true);
			CopyFields(value, result, map);
			return result;
		}
	}
}
