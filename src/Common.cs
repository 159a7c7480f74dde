using System.Text;
using UnityEngine;

/// <summary>
/// Values and work buffers shared by the scripts.
/// </summary>
public static class Common {
	/// <summary>
	/// 0: title, 1: stage, 2: story.
	/// </summary>
	public static readonly string[] SceneName = { "Title", "Game", "Story" };

	/// <summary>
	/// Callers set its layer mask in place before each OverlapCollider.
	/// </summary>
	public static ContactFilter2D filter = new ContactFilter2D();

	//当たり判定の結果格納用
	public static Collider2D[] arrayWork = new Collider2D[256];

	//文字列作成用
	public static StringBuilder builder = new StringBuilder();

	public static Vector3 GetRandomVector(float max) {
		return GetRandomVector(max, 0f);
	}

	public static Vector3 GetRandomVector(float max, float min) {
		return GetRandomVector(0f, max, min);
	}

	/// <summary>
	/// A point at a random angle, between min and max from the origin. With rate above 0 the angle
	/// falls on steps of that fraction of a turn, e.g. 0.25 gives up, down, left or right.
	/// </summary>
	public static Vector3 GetRandomVector(float rate, float max, float min) {
		float rad = Random.Range(0f, Mathf.PI * 2f);
		if (rate > 0f) {
			float step = Mathf.PI * 2f * rate;
			rad = Mathf.Floor(rad / step) * step;
		}
		float dis = Random.Range(min, max);
		return new Vector3(Mathf.Cos(rad) * dis, Mathf.Sin(rad) * dis, 0f);
	}
}
