using UnityEngine;

public class SwitchScene : MonoBehaviour
{
    /// <summary>
    /// This value differs in case from "GamePlay", which PurchaseAnim checks for.
    /// </summary>
    private string sceneName = "Gameplay";
    void Start()
    {
        Navigation.Instance.LoadLevel(sceneName);
    }
}
