using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A click-able sprite driven by a 3D raycast from the mouse, for objects that sit outside the UI
/// event system.
/// </summary>
public class ButtonSprite : MonoBehaviour
{

    public SpriteRenderer targetGraphic;
	public BoxCollider boxCollider;
    public Color normalColor;
    public Color hoverColor;
    public float fadeDuration = 0.1f;
    public UnityEvent onClick;

    private Camera cam;
    private bool isHovered;
    void Start()
    {
        cam = Camera.main;
    }

	void Update(){
		// Cast a ray and if it hits this Button, apply its color to the targetGraphic
		RaycastHit hitInfo;



		Physics.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), transform.forward, out hitInfo, 100.0f);

        if (Input.GetMouseButtonDown(0) && hitInfo.collider != null)
        {
            if (hitInfo.collider == boxCollider)
            {
                isHovered = true;
            }
        }

        // The click fires on a release over the collider when the press began on it too.
        if (Input.GetMouseButtonUp(0) && hitInfo.collider != null && isHovered)
        {
            if (hitInfo.collider == boxCollider)
            {
                isHovered = false;
                onClick.Invoke();
            }
        }

		if (isHovered)
		{
		    // Moving off the collider cancels the hover, so releasing outside it never clicks.
		    if (hitInfo.collider != boxCollider)
		        isHovered = false;


			// Time.deltaTime / fadeDuration gives an eased fade that depends on frame rate.
			targetGraphic.color = Color.Lerp(targetGraphic.color, hoverColor, Time.deltaTime / fadeDuration);
        }
		else
		{
			targetGraphic.color = Color.Lerp(targetGraphic.color, normalColor, Time.deltaTime / fadeDuration);
		}
    }
}
