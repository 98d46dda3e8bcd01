/*
 * Moves a linked pair of circle transforms by pivoting: the circle1 field is the parent, and its
 * rotation carries circle2 around it. In FixedUpdate, each run waits out delay, then turns circle1
 * for a short time budget. It then flips direction and, unless blocked, reparents the pair so the
 * other circle becomes the pivot. Trigger hits with borders or spikes shorten the run, reverse it
 * and, after 20 hits, force a swap. Overlaps with the objects named circle-1 and circle-2 tint
 * them and set CircleManager's got flags. DeadAnimation tweens the children away and, in the
 * tutorial, ends it.
 */
using UnityEngine;

public class ShadowCircle : MonoBehaviour
{
    public Color color;
    public Transform circle1;
    public Transform circle2;
    int rotateDirection = 1;
    /// <summary>
    /// Time budget of the current run, cut by 0.02 per FixedUpdate: 0.3 allows about 15 rotation
    /// steps.
    /// </summary>
    float circle1RotationTime = 0.3f;
    float circle2RotationTime = 0.3f;
    /// <summary>
    /// True while the circle1 field still holds the circle that started as circle1. collide1 and
    /// collide2 follow the original circles, not the fields.
    /// </summary>
    bool currentCircle1 = true;
    public float delay = 0.5f;


    public bool collide1;
    public bool collide2;
    float speed = 5.5f;
    float coolDown = 5;

    bool isMoving;
    int collideCount;

    public bool got1;
    public bool got2;
    bool reset;

    [HideInInspector] public bool isDead;

    void Start()
    {
        delay = Random.Range(0.3f, 1.5f);
    }

    void FixedUpdate()
    {
        if (LevelManager.CurrentLevel() == 1)
        {
            return;
        }
        
        if (GlobalData.isInTutorial)
        {
            return;
        }

        delay -= Time.deltaTime;

        if (circle1RotationTime >= 0 && delay < 0)
        {
            // Degrees per step, at least 1.2 and capped at 5.5. For example, level 30 gives 0.2 +
            // max(1, 1.5) = 1.7.
            speed = 0.2f + Mathf.Max(1f, LevelManager.LevelNumber * 0.05f);
            if (speed > 5.5f)
            {
                speed = 5.5f;
            }

            circle1RotationTime -= 0.02f;

            // The pivot holds still while the circle it carries is flagged as colliding, and while
            // CircleManager reports a pause.
            if (((currentCircle1 && !collide2) || (!currentCircle1 && !collide1)) && !CircleManager.Instance.gamepause)
            {
                circle1.Rotate(Vector3.forward * speed * rotateDirection);
            }
        }
        else if (circle1RotationTime < 0 && delay < 0)
        {
            // Random.Range with ints excludes the top value. Level 8 clamps to 16 and gives
            // 10..15, i.e. 0.10–0.15. Levels up to 5 always give 0.10, and level 20 and above give
            // 10..39.
            circle1RotationTime = Random.Range(10, Mathf.Clamp(LevelManager.LevelNumber * 2, 10, 40)) * 0.01f;
            delay = Random.Range(0.4f, 2f);
            rotateDirection *= -1;
            // The swap happens only when the current pivot is not flagged. circle2 must leave
            // circle1 before circle1 can become its child, and the field swap keeps circle1 naming
            // the new pivot.
            if ((currentCircle1 && !collide1) || (!currentCircle1 && !collide2))
            {

                currentCircle1 = !currentCircle1;
                circle2.SetParent(circle1.parent);
                circle1.SetParent(circle2);
                Transform tempCircle = circle1;
                circle1 = circle2;
                circle2 = tempCircle;

            }
        }
    }

    public void DeadAnimation()
    {
        if (isDead)
        {
            return;
        }
        
        isDead = true;
        // Detaches the nested circle from child 0 onto this object, after hiding one part, so it
        // is no longer scaled along with child 0.
        if(transform.GetChild(0).childCount == 1)
        {
            transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(0).SetParent(transform.GetChild(0).parent);
        }
        else
        {
            transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(1).SetParent(transform.GetChild(0).parent);
        }
        
        // Dividing x by its absolute value keeps a mirrored child mirrored. For example, a
        // localScale.x of -0.8 tweens toward -1.
        LeanTween.scale(transform.GetChild(0).gameObject, new Vector3(transform.GetChild(0).localScale.x / Mathf.Abs(transform.GetChild(0).localScale.x), 1, 1), 0.3f);
        LeanTween.alpha(transform.GetChild(0).gameObject, 0, 0.3f);
        LeanTween.alpha(transform.GetChild(1).gameObject, 0, 0.3f);
        LeanTween.scale(transform.GetChild(1).gameObject, new Vector3(transform.GetChild(1).localScale.x / Mathf.Abs(transform.GetChild(1).localScale.x), 1, 1), 0.3f).setOnComplete((success) =>
        {

            // Parks the object off screen and resets both player circles to white once the fade
            // ends.
            transform.position = new Vector3(-1000, -1000, 0);
            CircleManager.Instance.circle1.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            CircleManager.Instance.circle2.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

            if (GlobalData.isInTutorial)
            {
                if(PlayerPrefs.GetInt("FirstTimeTutorial") == 0){
                    PlayerPrefs.SetInt("FirstTimeTutorial", 1);
                }

                GlobalData.isInGamePlay = false;
                CircleManager.Instance.tutorialOkBar.SetActive(true);
                CircleManager.Instance.tutorialOkBar.transform.localPosition = new Vector3(-980f, -1463f, 0f);
                LeanTween.moveLocalX(CircleManager.Instance.tutorialOkBar, 0, 0.2f);
                LeanTween.moveLocalX(CircleManager.Instance.tutorialOkBar, 1000f, 0.2f).setDelay(1.4f);

                // The bar slides in over 0.2 s and leaves after a 1.4 s delay, ending at 1.6 s, so
                // CallLater at 1.9 s runs after it is gone.
                Invoke("CallLater", 1.9f);
            }

        });
    }
    void CallLater()
    {
        // Restores the level number saved before the tutorial, then raises game over.
        PlayerPrefs.SetInt("CurrentLevelNumber", PlayerPrefs.GetInt("LevelBeforeTuto"));
        Manager.GameOverEvent();
    }

    void WhenCollided()
    {
        // Random.Range(0, 10) yields 0..9, so values 0..5 give a 60% chance of a fresh 0.2–0.5
        // run.
        if (Random.Range(0, 10) < 6)
        {
            circle1RotationTime = Random.Range(0.2f, 0.5f);
        }


        // After more than 20 hits the circles swap, so a target pressed against a wall gets free.
        collideCount++;
        if (collideCount > 20)
        {
            collideCount = 0;
            currentCircle1 = !currentCircle1;
            circle2.SetParent(circle1.parent);
            circle1.SetParent(circle2);
            Transform tempCircle = circle1;
            circle1 = circle2;
            circle2 = tempCircle;
        }

        // Each counted hit reverses the turning direction.
        rotateDirection *= -1;
    }

    void ResetReset()
    {
        reset = false;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Border" || col.tag == "Spike" || col.tag == "Spike-Shadow" || col.tag == "RSpike")
        {
            // reset stays set for 0.1 s, so several trigger entries in that window count as a
            // single hit.
            if (!reset)
            {
                reset = true;
                Invoke("ResetReset", 0.1f);
                WhenCollided();
            }
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.name == "circle-1" || col.name == "circle-2")
        {
            // Tints when neither circle is marked got, or when both got1 and got2 are set. Because
            // the got flags are set after this check, the first overlap frame always tints.
            if (!CircleManager.Instance.gotCircle1 && !CircleManager.Instance.gotCircle2)
            {
                col.GetComponent<SpriteRenderer>().color = color;
            }
            else
            {
                if (got1 && got2)
                {
                    col.GetComponent<SpriteRenderer>().color = color;
                }
            }

            if (col.name == "circle-1")
            {
                CircleManager.Instance.gotCircle1 = true;
            }

            if (col.name == "circle-2")
            {
                CircleManager.Instance.gotCircle2 = true;
            }

        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.name == "circle-1" || col.name == "circle-2")
        {
            if (col.name == "circle-1")
            {
                CircleManager.Instance.gotCircle1 = false;
            }

            if (col.name == "circle-2")
            {
                CircleManager.Instance.gotCircle2 = false;
            }

            // Leaving clears that circle's got flag and returns it to white.
            col.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.name == "circle-1" || col.collider.name == "circle-2")
        {
            col.collider.GetComponent<SpriteRenderer>().color = color;
        }
    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (col.collider.name == "circle-1" || col.collider.name == "circle-2")
        {
            // After a physical contact ends, white is restored only when got1 or got2 is set.
            if (got1 || got2)
            {
                col.collider.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
        }
    }
}
