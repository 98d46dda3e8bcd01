using UnityEngine;

/// <summary>
/// Scene data for one level. At start it hides the marker sprites, starts the spike motion, and
/// later swaps wall sprites for UI copies sized to the screen.
/// </summary>
public class Levels : MonoBehaviour
{
    public Transform startPoint; //Start point of level.
    public Transform targets; //Targets of that level.
    public Transform obstacle; //Left,Right Wall Position values.
    public GameObject spikes; //For normal spikes
	public GameObject stars;   //For the star prefabs 
    public GameObject newObs; //For Scaling,empty is instruct to hide,black for left.
    public GameObject shieldList; // shield object list
    public Transform movingSpikes; //Moving spikes parent container.
    public Transform rotatingSpikes; //Rotating spikes parent container.
    void Start()
    {
        // The start point, targets, stars and shields only mark positions. Their sprites are
        // hidden, but the Random*Position methods still read their transforms.
        startPoint.GetComponent<SpriteRenderer>().enabled = false; //Hide sprite.

        //Hide target sprites,but they have child sprite also.
        foreach (SpriteRenderer target in targets.GetComponentsInChildren<SpriteRenderer>())
        {
            target.enabled = false;
        }
        //Hide star sprites,but they have child sprite also.
        foreach (SpriteRenderer star in stars.GetComponentsInChildren<SpriteRenderer>())
        {
            star.enabled = false;
        }
        //shield
        if (shieldList)
        {
            // Shields are optional per level, so a level without a shieldList skips this step.
            foreach (SpriteRenderer shield in shieldList.GetComponentsInChildren<SpriteRenderer>())
            {
                shield.enabled = false;
            }
        }
        //Initialize moving spike.
        if (movingSpikes)
        {
            for (int i = 0; i < movingSpikes.childCount; i++)
            {
                // Every child of movingSpikes must carry a MovingSpike. Otherwise GetComponent
                // returns null and the call throws.
                MovingSpike movingSpike = movingSpikes.GetChild(i).GetComponent<MovingSpike>();
                movingSpike.StartMoving(); //And run them.
            }
        }
        //Initialize rotating spike.
        if (rotatingSpikes)
        {
            for (int i = 0; i < rotatingSpikes.childCount; i++)
            {
                // The same rule applies here: every child needs a RotatingSpike.
                RotatingSpike rotatingSpike = rotatingSpikes.GetChild(i).GetComponent<RotatingSpike>();
                rotatingSpike.StartRotation(); //And run them.
            }
        }
        //Hide left and right wall.Its only indicate to you,where is wall position.Because left wall positions already exist.
        newObs.transform.GetChild(0).gameObject.SetActive(false);
    }
    void OnEnable()
    {


    }
    public void SetNewObstacles(RectTransform newObs)
    {

    }
    public void ScaleObstacles(float value)
    {
        //Find all obstacle which have sprites.
        foreach (Transform t in obstacle.GetComponentsInChildren<Transform>())
        {
            float scale = value;
            //Check their rotaion or not. The root and containers keep their scale, so a wall is not scaled twice.
            if (t.localRotation.z != 0 || t.GetComponent<SpriteRenderer>() == null)
            {
                scale = 1; //You need to ignore scaling.
            }

            //At first,scale them.
            t.localScale = new Vector3(t.localScale.x * (scale), t.localScale.y, t.localScale.z);

            //Then hide them with renderer.
            newObs.transform.GetChild(0).gameObject.SetActive(false);
            if (t.GetComponent<SpriteRenderer>() != null)
            {
                //Hide sprite.
                t.GetComponent<SpriteRenderer>().enabled = false;
                //Instantiate clone. new obj = target, new obj parent = left/right wall object
                GameObject newOB = Instantiate(newObs.transform.GetChild(0).gameObject, newObs.transform);

                //Set its position. particular part of wall position.
                newOB.GetComponent<RectTransform>().anchoredPosition = new Vector2(t.localPosition.x * 111, t.localPosition.y * 111);

                //Set its hide state also.
                newOB.SetActive(t.gameObject.activeSelf);
                // Pivoting on the outer edge makes a left wall grow rightward from its position
                // and a right wall grow leftward.
                if (t.GetComponent<SpriteRenderer>().sprite.name == "wall-l")
                {
                    newOB.GetComponent<RectTransform>().pivot = new Vector2(0, 0.5f);
                }
                else if (t.GetComponent<SpriteRenderer>().sprite.name == "wall-r")
                {
                    newOB.GetComponent<RectTransform>().pivot = new Vector2(1, 0.5f);
                }
                //Set its size.Now 90,but if you change UI, multiple this size value.
                newOB.GetComponent<RectTransform>().sizeDelta = new Vector2(t.localScale.x * 90, t.localScale.y * 90);
            }
        }
    }
    public void ScaleSpikes(float value)
    {
        //Scale all normal spikes.
        if (spikes)
        {
            foreach (Spike spike in spikes.GetComponentsInChildren<Spike>())
            {
                spike.ScaleSpike(value);
            }
        }
    }
    /// <summary>
    /// targets must have at least one child. With none, GetChild(0) throws because the int Range
    /// upper bound is exclusive.
    /// </summary>
    public Vector3 RandomTargetPosition()
    {
        //Find random target.
        return targets.GetChild(Random.Range(0, targets.childCount)).position;
    }

    public Vector3 RandomStarPosition()
    {
        //Find random star.
        return stars.transform.GetChild(Random.Range(0, stars.transform.childCount)).position;
    }

    public Vector3 RandomShieldPosition()
    {
        //Find random shield.
        return shieldList.transform.GetChild(Random.Range(0, shieldList.transform.childCount)).position;
    }

    public bool hasShield()
    {
        // This is true whenever a list is assigned, even an empty one.
        return shieldList != null;
    }
}
