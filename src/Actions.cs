using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Util;

public static class Actions
{
    /// <summary>
    /// t is raised before the lerp, so the last frame lands on the target; a zero duration jumps
    /// straight there.
    /// </summary>
    public static IEnumerator MoveTo(GameObject gameObject, Vector3 position, float duration)
    {
        var startPosition = gameObject.transform.localPosition;

        var t = 0.0f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / duration;

            gameObject.transform.localPosition = Vector3.Lerp(startPosition, position, t);

            yield return null;
        }
    }

    public static void FadeTo(MonoBehaviour monoBehaviour, SpriteRenderer spriteRenderer, float alphaValue, float duration)
    {
        monoBehaviour.StartCoroutine(FadeTo(spriteRenderer, alphaValue, duration));
    }
    
    public static void FadeTo(MonoBehaviour monoBehaviour, ParticleSystem particleSystem, float alphaValue, float duration)
    {
        monoBehaviour.StartCoroutine(FadeTo(particleSystem, alphaValue, duration));
    }
    
    public static void FadeTo(MonoBehaviour monoBehaviour, Text text, float alphaValue, float duration)
    {
        monoBehaviour.StartCoroutine(FadeTo(text, alphaValue, duration));
    }

    public static void FadeTo(MonoBehaviour monoBehaviour, Image image, float alphaValue, float duration)
    {
        monoBehaviour.StartCoroutine(FadeTo(image, alphaValue, duration));
    }

    /// <summary>
    /// The RGB is forced to white, so any tint on the sprite is lost.
    /// </summary>
    private static IEnumerator FadeTo(SpriteRenderer spriteRenderer, float aValue, float aTime)
    {
        var alpha = spriteRenderer.color.a;

        var t = 0.0f;
        while (t < 1.0f)
        {
            // t is raised before the lerp, so the last frame lands on the target alpha.
            t += Time.deltaTime / aTime;
            spriteRenderer.color = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
            yield return null;
        }
    }

    private static IEnumerator FadeTo(ParticleSystem obj, float aValue, float aTime)
    {
        var alpha = obj.startColor.a;

        var t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / aTime;
            obj.startColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
            yield return null;
        }
    }

    public static IEnumerator FadeTo(this Text text, float aValue, float duration)
    {
        var alpha = text.color.a;

        var t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime / duration;
            text.color = new Color(text.color.r, text.color.g, text.color.b, Mathf.Lerp(alpha, aValue, t));
            yield return null;
        }
    }

    public static IEnumerator FadeTo(Image image, float aValue, float duration)
    {
        var alpha = image.color.a;

        // t seldom hits exactly 1, so the target alpha is set once the loop ends.
        for (var t = 0.0f; t <= 1.0f; t += Time.deltaTime / duration)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, Mathf.Lerp(alpha, aValue, t));
            yield return null;
        }
        image.color = new Color(image.color.r, image.color.g, image.color.b, aValue);
    }

    public static void ZoomTo(MonoBehaviour monoBehaviour, GameObject g, Vector3 scale, float duration)
    {
        monoBehaviour.StartCoroutine(ZoomTo(g, scale, duration));
    }

    public static IEnumerator ZoomTo(this GameObject gameObject, Vector3 scale, float duration)
    {
        var startScale = gameObject.transform.localScale;

        var t = 0.0f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / duration;

            gameObject.transform.localScale = Vector3.Lerp(startScale, scale, t);

            yield return null;
        }
    }

    public static IEnumerator ChangeColor(Image g, Color targetColor, float duration)
    {
        var t = 0.0f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / duration;

            // Lerps from the current colour rather than the start, so the colour eases out and
            // reaches the target when t is 1.
            g.color = Color.Lerp(g.color, targetColor, t);

            yield return null;
        }
    }
    
    public static IEnumerator ChangeColor(GameObject obj, Color targetColor, float aTime)
    {
        var t = 0.0f;
        while (t < 1.0f)
        {
            obj.GetComponent<SpriteRenderer>().color = Color.Lerp(obj.GetComponent<SpriteRenderer>().color, targetColor, t);
            yield return null;
            t += Time.deltaTime / aTime;
        }
    }

    /// <summary>
    /// Rotate a gameObject from its current angle to target interpolating with duration
    /// </summary>
    /// <param name="obj">The gameObject that will be rotated.</param>
    /// <param name="target">The target angle.</param>
    /// <param name="duration">The duration of the animation playback</param>
    /// <returns></returns>
    public static IEnumerator RotateTo(GameObject obj, Vector3 target, float duration)
    {
        var startRotation = obj.transform.rotation;

        var targetRotation = Quaternion.Euler(target);

        var t = 0.0f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / duration;

            obj.transform.rotation = Quaternion.Slerp(startRotation, targetRotation, t);

            yield return null;
        }
    }

    /// <summary>
    /// Rotate a gameObject from its current angle to target interpolating with duration
    /// </summary>
    /// <param name="obj">The gameObject that will be rotated.</param>
    /// <param name="target">The target angle.</param>
    /// <param name="duration">The duration of the animation playback</param>
    /// <returns></returns>
    public static IEnumerator RotateTo(GameObject obj, Quaternion target, float duration)
    {
        var startRotation = obj.transform.rotation;

        var t = 0.0f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / duration;

            obj.transform.rotation = Quaternion.Slerp(startRotation, target, t);

            yield return null;
        }
    }

    /// <summary>
    /// Rotate a gameObject from its current angle by target interpolating with duration
    /// </summary>
    /// <param name="obj">The gameObject that will be rotated.</param>
    /// <param name="target">The angle to add.</param>
    /// <param name="duration">The duration of the animation playback</param>
    /// <returns></returns>
    public static IEnumerator RotateBy(GameObject obj, Vector3 target, float duration)
    {
        var startRotation = obj.transform.rotation;

        // The added angle is lerped, not slerped, so a turn of more than 180 degrees keeps its way.
        var t = 0.0f;

        while (t < 1.0f)
        {
            t += Time.deltaTime / duration;

            obj.transform.rotation = Quaternion.Euler(startRotation.eulerAngles + target * Mathf.Clamp01(t));

            yield return null;
        }
    }

    /// <summary>
    /// Rotate a gameObject endlessly around rotateDirection at speed degrees per second
    /// </summary>
    public static IEnumerator RotateAlways(GameObject g, Vector3 rotateDirection, float speed)
    {
        // Never ends; the caller has to stop the coroutine.
        while (true)
        {
            g.transform.Rotate(rotateDirection, speed * Time.deltaTime);
            yield return true;
        }
    }

    public static IEnumerator DoShake(GameObject g, float duration, float magnitude, float shakingSpeed)
    {
        var elapsed = 0.0f;
        var originalCamPos = g.transform.localPosition;

        var randomStart = Random.Range(-1000.0f, 1000.0f);

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            var percentComplete = elapsed / duration;
            // Full strength for the first half, then fades linearly to zero at the end.
            var damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

            var alpha = randomStart + shakingSpeed * percentComplete;
            // Maps noise from the 0..1 range to -1..1, as an offset from the starting position.
            var x = Noise.GetNoise(alpha, 0, 0) * 2.0f - 1.0f;
            var y = Noise.GetNoise(0, alpha, 0) * 2.0f - 1.0f;

            x *= magnitude * damper;
            y *= magnitude * damper;
            
            g.transform.localPosition = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            yield return null;
        }

        g.transform.localPosition = originalCamPos;
        yield return null;
    }
}
