/*
 * Snaps a spike UI element to a whole number of 73-unit tiles, then fits its collider and first
 * child to the new width.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spike : MonoBehaviour
{
    RectTransform rt;

    void Start()
    {
        rt = GetComponent<RectTransform>();
    }
    
    public  void ScaleSpike(float value)
    {
        rt = GetComponent<RectTransform>();

        // A nonzero z in the rotation quaternion forces value to 1, so rotated spikes only snap
        // their current width.
        if (rt.localRotation.z != 0){
            value = 1;
        }

        // Rounds to the nearest tile: width 200 at value 1.5 gives 300/73 ≈ 4.11, plus 0.5 floors
        // to 4, so 292.
        int width = Mathf.FloorToInt((rt.sizeDelta.x * value / 73) + 0.5f) * 73;
        rt.sizeDelta = new Vector2(width, 130);

        GetComponent<Image>().color = new Color(1f,1f,1f, 1f);

        BoxCollider2D coll = GetComponent<BoxCollider2D>();
        coll.size = new Vector2(rt.sizeDelta.x, 92);
        // This offset centres the collider on the rect whatever the pivot: pivot 0 with width 292
        // gives 146, and pivot 0.5 gives 0.
        coll.offset = new Vector2(-rt.pivot.x * rt.sizeDelta.x + (rt.sizeDelta.x * 0.5f), 0);

        transform.GetChild(0).GetComponent<BoxCollider2D>().size = new Vector2(coll.size.x+60,coll.size.y+60);
        transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector3(width, 100);
        
    }
    
}
