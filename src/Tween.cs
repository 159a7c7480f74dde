/*
 * A self-removing component that moves its object's local position. SetTarget or SetDistance sets
 * a per-frame step, and each Update adds that step times a curve rate for frame updates. After
 * that the component destroys itself, but not its GameObject. Copy takes over another tween's
 * progress.
 */
using UnityEngine;

public class Tween : BaseGameObject
{

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (count < frame)
		{
			// Constant keeps rate 1: SetDistance(Constant, (-60,0,0), 32) moves -1.875 per frame,
			// which totals -60.
			float rate = 1f;
			switch (moveType)
			{
				case MoveType.SlowToSlow:
					// SlowToSlow's rate is 0 at count 0 and peaks at pi/2 halfway through.
					rate = Mathf.Sin(Mathf.PI / frame * count) * Mathf.PI * 0.5f;
					break;
				case MoveType.SlowToFast:
					rate = Mathf.Sin((Mathf.PI * 0.5f) / frame * count) * Mathf.PI * 0.5f;
					break;
				case MoveType.FastToSlow:
					rate = (1f - Mathf.Sin((Mathf.PI * 0.5f) / frame * count)) * Mathf.PI * 0.87f;
					break;
				case MoveType.Constant:
					break;
				default:
					break;
			}
			transform.localPosition += add * rate;
		}
		else
		{
			// Removal comes on the update after the last step.
			Destroy(this);
		}
		count++;
	}

	public void SetTarget(MoveType type, Vector3 pos, int frame)
	{
		// The step comes from the position at the time of the call.
		add = (pos - transform.localPosition) / frame;
		count = 0;
		this.frame = frame;
		moveType = type;
	}

	public void SetDistance(MoveType type, Vector3 pos, int frame)
	{
		add = pos / frame;
		count = 0;
		this.frame = frame;
		moveType = type;
	}

	public enum MoveType
	{
		Constant,
		SlowToSlow,
		SlowToFast,
		FastToSlow
	}

	public void Copy(Tween t)
	{
		count = t.count;
		add = t.add;
		frame = t.frame;
		moveType = t.moveType;
	}

	int count;
	Vector3 add;
	int frame;
	MoveType moveType;
}
