// Stand-in for Unity's Transform: a hierarchy with local and world position, rotation and scale.
// Reparenting keeps the world values, as Unity's SetParent does; children are walked by index.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 localEulerAngles {
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

		public Vector3 right => rotation * Vector3.right;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;

		public int childCount => children.Count;

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, not the
		/// UnityException that Unity raises.
		/// </summary>
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform newParent)
		{
			if (newParent == parentTransform) return;
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			Detach();
			if (newParent != null) AttachTo(newParent);
			position = worldPos;
			rotation = worldRot;
			if (newParent != null) {
				Vector3 p = newParent.lossyScale;
				localScl = new Vector3(Divide(worldScale.x, p.x, localScl.x), Divide(worldScale.y, p.y, localScl.y),
					Divide(worldScale.z, p.z, localScl.z));
			} else {
				localScl = worldScale;
			}
			if (wasActive != gameObject.activeInHierarchy) Engine.Activate(gameObject, !wasActive);
		}

		static float Divide(float a, float b, float fallback) => b == 0 ? fallback : a / b;

		public void Rotate(float xAngle, float yAngle, float zAngle) =>
			localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);

		// Moves along the object's own axes, as Space.Self does.
		public void Translate(Vector3 translation) => position += rotation * translation;

		Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Divide(v.x, s.x, 0), Divide(v.y, s.y, 0), Divide(v.z, s.z, 0));
		}

		internal void CopyLocal(Transform t)
		{
			localPos = t.localPos;
			localRot = t.localRot;
			localScl = t.localScl;
		}

		internal void AttachTo(Transform p)
		{
			parentTransform = p;
			p.children.Add(this);
		}

		internal void Detach()
		{
			parentTransform?.children.Remove(this);
			parentTransform = null;
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}
	}
}
