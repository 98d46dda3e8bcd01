using UnityEngine;

/// <summary>
/// The home screen's menu button: opens and closes the list.
/// </summary>
public class ListButton : MonoBehaviour
{
	public static ListButton Instance;
	public bool val;
	public GameObject list;

	void Awake()
	{
		Instance = this;
	}

	public void ValueChange()
	{
		val = !val;
		list.SetActive(val);
	}
}
