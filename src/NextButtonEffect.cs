using UnityEngine;

public class NextButtonEffect : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		// Slides between the start x and local x 10, 0.3s each way, forever.
		LeanTween.moveLocalX(gameObject, 10f, 0.3f).setLoopPingPong();
	}
}
