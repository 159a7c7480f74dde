/*
 * Same per-frame scheme as Tween, but it turns the local Z angle instead of moving. Each update
 * subtracts the step times the curve rate from the angle, then the component removes itself.
 * SetTarget finds the step from an angle difference, and the SetDistance overloads take either a
 * plain angle or the direction of a vector.
 */
using UnityEngine;

public class TweenRotaion : BaseGameObject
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
			float rate = 1f;
			switch (moveType)
			{
				case MoveType.SlowToSlow:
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
			// Subtracting means a positive step lowers Z.
			transform.localEulerAngles -= Vector3.forward * rate * add;
		}
		else
		{
			Destroy(this);
		}
		count++;
	}

	public void SetTarget(MoveType type, float rot, int frame)
	{
		// Unity reads localEulerAngles.z as 0 to 360. Example: with z 0, rot 90, 30 frames and
		// lossyScale.x 1, add is 3 and a Constant move ends at -90. With lossyScale.x -1 it ends
		// at 90.
		var dif = (rot - transform.localEulerAngles.z) * transform.lossyScale.x;
		add = dif / frame;
		count = 0;
		this.frame = frame;
		moveType = type;
	}

	public void SetDistance(MoveType type, Vector3 dis, int frame)
	{
		var vec = dis * transform.localScale.x;
		// Turns the vector, flipped by localScale.x, into an angle in degrees. For example, (0,1)
		// with scale 1 gives 90, which is 3 per frame over 30 frames.
		float dir = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;
		add = dir / frame;
		count = 0;
		this.frame = frame;
		moveType = type;
	}

	public void SetDistance(MoveType type, float rot, int frame)
	{
		add = rot / frame;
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

	int count;
	float add;
	int frame;
	MoveType moveType;
}
