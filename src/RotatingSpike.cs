using UnityEngine;

/// <summary>
/// A spike that turns for good once started; a circle touching it explodes.
/// </summary>
public class RotatingSpike : MonoBehaviour
{
	public float speed = 90f;

	public void StartRotation()
	{
		StartCoroutine(Actions.RotateAlways(gameObject, Vector3.forward, speed));
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.name == "circle-1" || col.name == "circle-2")
		{
			CircleManager.Instance.RotatingCircleHit(col.gameObject);
		}
	}
}
