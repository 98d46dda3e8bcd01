/*
 * Gives a pressed element shrink-and-restore feedback. Pointer down scales myObject to 90% on x
 * and y over 0.1 seconds, and pointer up brings it back to the remembered localScale. The
 * coroutine steps by the inherited deltaTime field, and Start switches off any Button transition.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonEffect : TimeScaleIndependentUpdate, IPointerDownHandler, IPointerUpHandler
{
	private Vector3 localScale;
	public GameObject myObject;
    void Start()
    {
		if (GetComponent<Button>())
		{
			GetComponent<Button>().transition = Selectable.Transition.None;
		}

		if(!myObject){
			myObject = this.gameObject;
			return;
		}
		localScale = myObject.transform.localScale;
    }

	/// <summary>
	/// OnEnable runs before Start, so when myObject is unset the scale to return to is taken from
	/// this object's own transform here.
	/// </summary>
	void OnEnable(){
		if(!myObject){
			localScale = transform.localScale;
		}
	}
	
	protected override void Update ()
	{
		base.Update ();
	}

	public void OnPointerDown(PointerEventData eventData){
		StartCoroutine(ZoomTo(myObject, new Vector3(localScale.x * 0.9f, localScale.y * 0.9f, localScale.z), 0.1f));
	}

	public void OnPointerUp(PointerEventData eventData){
		StartCoroutine(ZoomTo(myObject, localScale, 0.1f));
	}
	
	IEnumerator ZoomTo(GameObject go, Vector3 scale, float duration)
	{
		var startScale = go.transform.localScale;
		
		var t = 0.0f;
		
		while (t < 1.0f)
		{
			t += deltaTime / duration;
			
			go.transform.localScale = Vector3.Lerp(startScale, scale, t);
		
			
			yield return null;
		}
	}
}
