/*
 * Runs the Actions.DoShake coroutine on this camera's object with the given duration, magnitude
 * and speed.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	public void ShakeCamera(float duration, float magnitude, float speed)
	{
		StartCoroutine(Actions.DoShake(gameObject, duration, magnitude, speed));
	}
}
