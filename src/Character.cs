/*
 * Serializable sprite groups filled in the inspector: Jersey holds outfit pieces and
 * CharacterSprites holds body parts. Neither holds any logic.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Jersey
{
	public Sprite Tshirt;
	public Sprite shirtArm;
	public Sprite pant;
	public Sprite sock;
	public Sprite shoe;
	
}

[System.Serializable]
public class CharacterSprites
{
	public Sprite face;
	public Sprite neck;
	public Sprite upperArm;
	public Sprite lowerArm;
	public Sprite thigh;
	public Sprite eyeBrow;
}
