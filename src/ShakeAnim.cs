/*
 * Reacts to PlayerInfo.onNotEnoughMoney while enabled by playing the not-enough-currency sound and
 * a shake. With isScale set, PlayAnim first grows the object to 1.7x, plays the Animation, and
 * after 0.7 s shrinks it back and recenters it. isScaling and anim.isPlaying keep runs from
 * overlapping, though the sound plays on every call.
 */
using System.Collections;
using UnityEngine;

public class ShakeAnim : MonoBehaviour
{
    Animation anim;
    public bool isScale = false;
    bool isScaling;

    void Start()
    {
        anim = GetComponent<Animation>();
    }

    void OnEnable()
    {
        // Coroutines stop when the object is disabled, so a cut-short PlayAnim would otherwise
        // leave isScaling stuck true.
        isScaling = false;
        PlayerInfo.onNotEnoughMoney += NotEnoughMoney;
    }

    void OnDisable()
    {
        PlayerInfo.onNotEnoughMoney -= NotEnoughMoney;
    }

    void NotEnoughMoney()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughCurrency);
        
        if (anim.isPlaying || isScaling)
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

    IEnumerator PlayAnim()
    {
        isScaling = true;
        LeanTween.scale(gameObject, new Vector3(1.7f, 1.7f, 1f), 0.1f);
        yield return new WaitForSeconds(0.1f);
        anim.Play();
        yield return new WaitForSeconds(0.7f);
        LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.1f);
        transform.localPosition = Vector3.zero;
        yield return null;
        isScaling = false;
    }

    void ResetScale()
    {
    }
}
