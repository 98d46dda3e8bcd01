/*
 * Loads the GamePlay scene through Navigation as soon as this object starts.
 */
using UnityEngine;

public class SwitchScene : MonoBehaviour
{
    private string sceneName = "GamePlay";
    void Start()
    {
        Navigation.Instance.LoadLevel(sceneName);
    }
}
