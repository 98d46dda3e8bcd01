using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This only holds references for one shop entry; other scripts read and set them.
/// </summary>
public class ItemInfo : MonoBehaviour
{
	public GameObject mainSprite;   // Particles,main sprite and hammes.
	public Image bg;    //Character backdrop.
	public GameObject itemImage;    //Locked Character.
	public GameObject price;    // Price included u1F48E image + character price.
	public GameObject lockedItemImage;  //unlocked character.
}
