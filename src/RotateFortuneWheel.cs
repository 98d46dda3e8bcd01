/*
 * Spins the attached Rigidbody2D with a negative impulse torque of 15 to 24, first after 2–5
 * seconds and then again every 8–12 seconds.
 */
using UnityEngine;

public class RotateFortuneWheel : MonoBehaviour
{
    private Rigidbody2D rb2d;

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        Invoke("RandomRotate", Random.Range(2f, 5f));
    }

    void RandomRotate()
    {
        rb2d.AddTorque(-Random.Range(15, 25), ForceMode2D.Impulse);
        Invoke("RandomRotate", Random.Range(8f, 12f));
    }
}
