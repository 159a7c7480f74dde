// Stand-in for Unity's 2D physics, as far as the game asks it: circle colliders scaled by the
// transform, found by OverlapCollider on the filter's layers. Layer names have fixed numbers.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Player", "PlayerBullet", "Enemy", "EnemyBullet",
		};

		public int value;

		public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };

		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}

	public struct ContactFilter2D
	{
		public bool useLayerMask;
		public LayerMask layerMask;

		public void SetLayerMask(LayerMask mask)
		{
			layerMask = mask;
			useLayerMask = true;
		}
	}

	public class Collider2D : Behaviour
	{
		/// <summary>
		/// Fills results with the enabled colliders of active objects on the filter's layers that
		/// touch this one, and returns how many; a disabled collider finds none.
		/// </summary>
		public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
		{
			if (!enabled || !gameObject.activeInHierarchy) return 0;
			int count = 0;
			foreach (GameObject g in Engine.objects) {
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (contactFilter.useLayerMask && (contactFilter.layerMask.value & (1 << g.layer)) == 0) continue;
				foreach (Component c in g.components) {
					if (c is Collider2D other && other != this && other.enabled && Touches(other) && count < results.Length) {
						results[count++] = other;
					}
				}
			}
			return count;
		}

		bool Touches(Collider2D other)
		{
			var a = (CircleCollider2D)this;
			var b = (CircleCollider2D)other;
			return (a.Center() - b.Center()).magnitude <= a.Radius() + b.Radius();
		}
	}

	public class CircleCollider2D : Collider2D
	{
		[SerializeField] float m_Radius = 0.5f;
		[SerializeField] Vector2 m_Offset;

		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

		internal Vector3 Center() => transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, m_Offset);

		internal float Radius()
		{
			Vector3 s = transform.lossyScale;
			return m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}
	}
}
