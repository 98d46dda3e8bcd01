using UnityEngine;

public class MovingSpike : MonoBehaviour
{

	public GameObject spike;
	/// <summary>
	/// pos1 and pos2 are the two ends of the spike's path.
	/// </summary>
	public Transform pos1, pos2; //Go to positions
	public float speed = 0.5f; //Fixed go to speed.

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.name == "circle-1" || col.name == "circle-2")
		{
			//Check if circle.
			//Call function to tell else script.
			CircleManager.Instance.RotatingCircleHit(col.gameObject);
		}
	}

	void OnDisable()
	{
		// Pausing the spike's tween while this object is disabled keeps it from moving unseen;
		// OnEnable resumes it.
		LeanTween.pause(spike);
	}

	void OnEnable()
	{
		LeanTween.resume(spike);
	}

	public void StartMoving()
	{
		//Start at first position.
		spike.transform.localPosition = pos1.localPosition;

		//Move tween to up and down.
		LeanTween.moveLocal(spike, pos2.localPosition, Vector3.Distance(pos1.localPosition, pos2.localPosition) * speed)
			.setEaseInOutSine().setLoopPingPong();
	}
}
