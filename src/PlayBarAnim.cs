/*
 * On start, sets the bar's anchored position to (0, 50), then bounces it to local y -7 over 0.4
 * seconds.
 */
using UnityEngine;

public class PlayBarAnim : MonoBehaviour {
	// Use this for initialization
		void Start() {
			GetComponent<RectTransform>().anchoredPosition = new Vector2(0,50f);
			LeanTween.moveLocalY(gameObject, -7f, 0.4f).setEaseOutBounce();
		}  
}
