/*
 * Shows a one-time popup after each new app version. Start hides every part of it, then reads a
 * PlayerPrefs flag whose key is "NEW_UPDATE" plus Application.version; if the flag is unset (0),
 * it stores 1 and opens the popup, so each version shows it once. Opening runs a scale pop on
 * componentRect and, in parallel, a colour fade on two images, both as coroutines. Closing runs
 * them in reverse and turns objects off only from the completion callbacks. The static flags let
 * other code see whether an update is pending and whether the popup is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewUpdate : MonoBehaviour
{
	public static bool newUpdatePending = false;
	public static bool isNotificationPopUpOpen = false;
	[SerializeField]
	private Text UITitle;
	[SerializeField]
	private Text UIMessage;
	[SerializeField]
	private GameObject components;
	[SerializeField]
	private RectTransform componentRect;
	[SerializeField]
	private GameObject giftBox;
	[SerializeField]
	private GameObject background;
	[SerializeField]
	private Image blackLayerRend;
	[SerializeField]
	private Image lightRend;
	private Color invisibleColor = new Color(0, 0, 0, 0);
	private Color visibleColor = new Color(1, 1, 1, 1);
	private Vector3 zeroScale = Vector3.zero;
	private Vector3 oneScale = Vector3.one;

	public static NewUpdate Instance = null;

	void Awake() {
		// Keeps the first instance; a later one does not replace it.
		Instance = Instance == null ? this : Instance;
	}

	// Use this for initialization
	void Start()
	{
		DisableComponent();
		// GetInt returns 0 for a missing key, so a fresh install or a new version counts as not
		// yet shown.
		if(PlayerPrefs.GetInt("NEW_UPDATE"+Application.version) == 0)
		{
			PlayerPrefs.SetInt("NEW_UPDATE"+Application.version, 1);
			newUpdatePending = true;
			ShowNotification();
		}
	}

	private void DisableComponent()
	{
		components.SetActive(false);
		giftBox.SetActive(false);
		componentRect.localScale = Vector3.zero;
		background.SetActive(false);
		blackLayerRend.color = invisibleColor;
		lightRend.color = invisibleColor;
	}

	public void ShowNotification()
	{
		components.SetActive(true);
		giftBox.SetActive(false);
		background.SetActive(true);
		// Turning giftBox off and then on makes it go through a disable and enable, even if it was
		// already active.
		giftBox.SetActive(true);
		OpenPopUpBox();
		isNotificationPopUpOpen = true;
	}

	public void HideNotification()
	{
		ClosePopUpBox();
		newUpdatePending = false;
		com.ralvetro.services.PushNotificationService.PushNotificationHandler.ResetVariables();
		isNotificationPopUpOpen = false;		
	}

	private void OpenPopUpBox()
	{
		// Grows from zero to 1.2 in 0.2 s, then settles back to 1 in 0.1 s, giving an overshoot.
		DoPopUp(componentRect, zeroScale, oneScale * 1.2f, 0.2f, delegate() {
			DoPopUp(componentRect, oneScale * 1.2f, oneScale, 0.1f);
		});
		DoFade(invisibleColor, visibleColor, 0.3f);
	}

	private void ClosePopUpBox()
	{
		DoPopUp(componentRect, oneScale, oneScale * 1.2f, 0.1f, delegate() {
			// Objects are turned off only after the scale reaches zero, so the shrink stays
			// visible.
			DoPopUp(componentRect, oneScale * 1.2f, zeroScale, 0.2f, delegate() {
				components.SetActive(false);
				giftBox.SetActive(false);
			});
		});
		DoFade(visibleColor, invisibleColor, 0.3f, delegate()
		{
			background.SetActive(false);
		});
	}

	private void DoPopUp(RectTransform rect, Vector3 from, Vector3 to, float time, System.Action callback = null)
	{
		StartCoroutine(DoingPopUp(rect, from, to, time, callback));
	}

	private IEnumerator DoingPopUp(RectTransform rect, Vector3 from, Vector3 to, float time, System.Action callback = null)
	{
		rect.localScale = from;
		float t = 0;
		// The step yields before adding deltaTime, so the first frame shows exactly from. The loop
		// ends once t passes time, and the scale is then snapped to to. With time 0.2 at 60 fps,
		// this takes about 13 frames.
		while(t <= time)
		{
			float percentage = t / time;
			rect.localScale = Vector3.Lerp(from, to, percentage);
			yield return null;
			t += Time.deltaTime;
		}
		rect.localScale = to;
		if(callback != null)
			callback();
	}

	private void DoFade(Color startColor, Color endColor, float time, System.Action callback = null)
	{
		StartCoroutine(DoingFade(startColor, endColor, time, callback));
	}

	private IEnumerator DoingFade(Color startColor, Color endColor, float time, System.Action callback = null)
	{
		float t = 0;
		while(t <= time)
		{
			float percentage = t / time;
			// Both images always get the same colour.
			blackLayerRend.color = Color.Lerp(startColor, endColor, percentage);
			lightRend.color = Color.Lerp(startColor, endColor, percentage);
			yield return null;
			t += Time.deltaTime;
		}
		blackLayerRend.color = endColor;
		lightRend.color = endColor;
		if(callback != null)
			callback();
	}
}
