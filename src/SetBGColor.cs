/*
 * Paints the shared background colour onto this object's Image if it has one, otherwise onto its
 * Camera; with neither, nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetBGColor : MonoBehaviour
{
    void Start()
    {
        if (GetComponent<Image>() != null){
            GetComponent<Image>().color = GameServices.Instance.bgColor;
        }else if (GetComponent<Camera>() != null){
            GetComponent<Camera>().backgroundColor = GameServices.Instance.bgColor;
        }
    }
}
