using UnityEngine;

/// <summary>
/// Gives derived classes a deltaTime that ignores Time.timeScale, so they animate while paused.
/// </summary>
public class TimeScaleIndependentUpdate : MonoBehaviour
{
	protected float deltaTime;

	protected virtual void Update()
	{
		deltaTime = Time.unscaledDeltaTime;
	}
}
