using System.Collections;
using UnityEngine;

public class ShakeAnim : MonoBehaviour
{
    Animation anim;
    public bool isScale = false;

    void Start()
    {
        anim = GetComponent<Animation>();
    }

    void OnEnable()
    {
        PlayerInfo.onNotEnoughMoney += NotEnoughMoney;
    }

    void OnDisable()
    {
        PlayerInfo.onNotEnoughMoney -= NotEnoughMoney;
    }

    /// <summary>
    /// The sound plays on every call, but a shake already running isn't restarted.
    /// </summary>
    void NotEnoughMoney()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughCurrency);
        
        if (anim.isPlaying)
        {
            return;
        }
        
        if (isScale)
        {
            StartCoroutine(PlayAnim());
            return;
        }
        anim.Play();
    }

    /// <summary>
    /// Grows the object, plays the shake, then scales back and puts it at the local origin.
    /// </summary>
    IEnumerator PlayAnim()
    {
        LeanTween.scale(gameObject, new Vector3(1.7f, 1.7f, 1f), 0.1f);
        yield return new WaitForSeconds(0.1f);
        anim.Play();
        yield return new WaitForSeconds(0.7f);
        LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.1f);
        transform.localPosition = Vector3.zero;
        yield return null;
    }

    void ResetScale()
    {
    }
}
