/*
 * Runs the two-circle play loop. Start picks a colour theme. The ResetDestination coroutine spawns
 * a round of shadow targets and stars, clocks and a shield, then unpauses. Update drains the
 * timer, and each tap swaps which circle is the spinning pivot; a target scores when both circles
 * overlap it at the moment of the tap. The trigger callbacks keep the ShadowCircle got1/got2
 * overlap flags current, collect pickups, bounce off borders, and end the run on spikes unless a
 * shield absorbs the hit. Other scripts reach this object through the static Instance, levelNo,
 * targetPresent and targetCollect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using com.ralvetro.services.Quest;


public class CircleManager : MonoBehaviour
{
	public static CircleManager Instance;
	private bool currentCircle1 = true;
	/// <summary>
	/// Either +1 or -1. HitWall and OnCollisionEnter2D flip it on border contact.
	/// </summary>
	private int rotateDirection =1;
	public float angularSpeed = 3;
	public Transform circle1;
	public Transform circle2;
	public Text scoreText;
	public GameObject prefabObject;
	public GameObject shadowObject;
	public GameObject obs1;
	public GameObject star;
	public GameObject clock;
	[FormerlySerializedAs("shield")]
	public GameObject shieldUI;
	public GameObject shield1;
	public GameObject shield2;
	[HideInInspector]
	public bool shieldFound;
	private bool circle1shadow;
	private bool circle2shadow;
	public GameObject explosion;
	[HideInInspector]
	public bool gamepause;
	private IEnumerator co;
	public Image timer;
	public Color[] bgColor;
	public Color[] barColor;
	public GameObject levelItems;
	public Image bar;
	public GameObject tutoText;
	public GameObject tutorialObj;
	public GameObject tutorialOkBar;
	public GameObject tapHand;
	private Color timerColor;
	private List<GameObject> starParent = new List<GameObject>();
	private bool scored;
	private int starLeft = 0;
	/// <summary>
	/// Counts this round's targets not yet scored. ResetDestination raises it and Update lowers it,
	/// opening the level popup at zero.
	/// </summary>
	private int noOfDots = 0;
	private bool borderReset;
	private List<GameObject> targetParent = new List<GameObject>();
    /// <summary>
    /// Static, so it survives scene reloads. The first Start raises it from -1 to 0, and each later
    /// Start steps it through the colour arrays.
    /// </summary>
    public static int levelNo = -1;
    public static int targetPresent;
    public static int targetCollect;
	private bool canTap;

	//TWO CIRCLE
	[HideInInspector]
	public bool foundOne;
	[HideInInspector]
	public ShadowCircle currentShadow;
	[HideInInspector]
	public bool gotCircle1;
	[HideInInspector]
	public bool gotCircle2;
	void Awake()
	{
		Instance = this;
	}
	[HideInInspector]
	public bool firstTap;


    
    
    void Start()
	{
        // Stays paused until ResetDestination finishes spawning. circle2 becomes a child of
        // circle1, so rotating circle1 carries circle2 around it.
        gamepause = true;
		circle2.SetParent (circle1);
		circle1.transform.localPosition = new Vector3 (0, -3, 0);
		circle1.gameObject.SetActive (false);
		timerColor = timer.color;
        levelNo++;
        // With four background colours, levelNo runs 0,1,2,3,0… barColor and the children of
        // levelItems are indexed the same way, so they need at least as many entries.
        levelNo = levelNo % bgColor.Length;
        GameServices.Instance.bgColor = bgColor[levelNo];
        Camera.main.backgroundColor = bgColor[levelNo];
        Navigation.Instance.loadingPanel.color = bgColor[levelNo];
        levelItems.transform.GetChild(levelNo).gameObject.SetActive(true);
        bar.color = barColor[levelNo];
        UpdateCircleSprites();
	}
	/// <summary>
	/// Marks each target dead before destroying it. The null check skips entries already destroyed.
	/// </summary>
	public void ClearTarget()
	{

		for(int i =0;i<targetParent.Count;i++)
		{
			if (targetParent[i] != null) {
			targetParent[i].GetComponent<ShadowCircle>().isDead = true;
			Destroy (targetParent[i].gameObject);
			}
		}
	}
	public void ClearCollectables()
	{
		for(int i =0;i<starParent.Count;i++)
		{
			Destroy (starParent[i].gameObject);
		}
	}
	/// <summary>
	/// Applies the chosen character sprite to the live circles and to the prefab's circles, so
	/// targets spawned later match.
	/// </summary>
	public void UpdateCircleSprites()
	{
		circle1.GetComponent<SpriteRenderer>().sprite = StoreSprites.Instance.charSprites[PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_CHARACTER)];
		circle2.GetComponent<SpriteRenderer>().sprite = StoreSprites.Instance.charSprites[PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_CHARACTER)];
		prefabObject.GetComponent<ShadowCircle>().circle1.GetComponent<SpriteRenderer>().sprite = StoreSprites.Instance.charSprites[PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_CHARACTER)];
		prefabObject.GetComponent<ShadowCircle>().circle2.GetComponent<SpriteRenderer>().sprite = StoreSprites.Instance.charSprites[PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_CHARACTER)];

	}
	/// <summary>
	/// Clears isInGamePlay before the first yield, so Update stops running at once. The 1.7 s wait
	/// matches the popup tweens started in Update, whose last one ends at 1.5 + 0.2 s.
	/// </summary>
	IEnumerator CallGameOverInDelay()
	{
		GlobalData.isInGamePlay = false;
		yield return new WaitForSeconds(1.7f);
		LevelManager.Instance.levelPopup.SetActive (false);
		Manager.GameOverEvent ();
	}
	void Update()
	{
		if (!GlobalData.isInGamePlay || GlobalData.isInPause) 
		{
			return;
		}
		// Half the level, capped at 8. The timer drains at 1/(16+num) per second: a full bar lasts
		// 16 s at levels 0–1 and 24 s from level 16 on.
		int num = (int)(LevelManager.CurrentLevel()*1f/2);
		if (num > 8) {
			num = 8;
		}

		// Drains only after the first tap, and never in the tutorial.
		if(!GlobalData.isInTutorial && firstTap)
		{
			timer.fillAmount -= Time.deltaTime *(1/(16f+num));
			if (timer.fillAmount < 0.25f) {
				// Below a quarter, the alpha follows a fast sine of the fill amount, so the timer
				// blinks.
				timer.color = new Color (timer.color.r, timer.color.g, timer.color.b, Mathf.Sin (timer.fillAmount * 250));
			} else {
				timer.color = new Color (timer.color.r, timer.color.g, timer.color.b, 1);
			}
			if (timer.fillAmount < 0.25f) {
				// The tick plays on frames whose whole percentage is even below 25%, or a multiple
				// of 3 between 25% and 50%.
				if ((int)(timer.fillAmount * 100) % 2 == 0) {
					SoundManager.Instance.PlayTickSound ();
				}
			} else if (timer.fillAmount < 0.5f) {
				if ((int)(timer.fillAmount * 100) % 3 == 0) {
					SoundManager.Instance.PlayTickSound ();
				}
			}
		}
        if (timer.fillAmount <= 0)
        {
			// Refilling the bar keeps this block from firing again before CallGameOverInDelay
			// stops Update. The popup pops in with an overshoot, pulses between 0.9 and 1 scale,
			// and shrinks away at 1.5 s.
			timer.fillAmount = 1;
			timer.gameObject.SetActive (false);
			LevelManager.Instance.levelPopup.SetActive(true);
			LevelManager.Instance.levelPopup.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
			LevelManager.Instance.levelPopup.transform.GetChild(1).GetChild(0).localScale = new Vector3(0,0,1);
			LeanTween.scale(LevelManager.Instance.levelPopup.transform.GetChild(1).GetChild(0).gameObject,new Vector3(1f,1f,1f),0.3f).setEaseOutBack();
			LeanTween.scale(LevelManager.Instance.levelPopup.transform.GetChild(1).GetChild(0).gameObject,new Vector3(0.9f,0.9f,1f),0.2f).setDelay(0.4f);
			LeanTween.scale(LevelManager.Instance.levelPopup.transform.GetChild(1).GetChild(0).gameObject,new Vector3(1f,1f,1f),0.2f).setDelay(0.6f);
			LeanTween.scale(LevelManager.Instance.levelPopup.transform.GetChild(1).GetChild(0).gameObject,new Vector3(0.9f,0.9f,1f),0.2f).setDelay(0.8f);
			LeanTween.scale(LevelManager.Instance.levelPopup.transform.GetChild(1).GetChild(0).gameObject,new Vector3(1f,1f,1f),0.2f).setDelay(1f);
			LeanTween.scale(LevelManager.Instance.levelPopup.transform.GetChild(1).GetChild(0).gameObject,new Vector3(0.9f,0.9f,1f),0.2f).setDelay(1.2f);
			LeanTween.scale(LevelManager.Instance.levelPopup.transform.GetChild(1).GetChild(0).gameObject,new Vector3(1f,1f,1f),0.2f).setDelay(1.4f);
			LeanTween.scale(LevelManager.Instance.levelPopup.transform.GetChild(1).GetChild(0).gameObject,new Vector3(0,0,0),0.2f).setDelay(1.5f);
			SoundManager.Instance.PlayBellSound ();
			StartCoroutine (CallGameOverInDelay ());
		}
		if ((Input.GetMouseButtonDown(0)) && !gamepause)
		{
			// In the tutorial, taps count only after a Tutorial trigger set canTap. Taps over UI
			// elements are ignored.
			if ((!GlobalData.isInTutorial) || (GlobalData.isInTutorial && canTap)) 
			{ 
                if (EventSystem.current.IsPointerOverGameObject())
                {
                    return;
                }
				canTap = false;
				tapHand.SetActive (false);
                firstTap = true;

                // Swaps the pivot. The circle that was orbiting is lifted to the top and takes the
                // other as its child, so the tapped-to circle now spins and carries the other one.
                currentCircle1 = !currentCircle1;
                if (currentCircle1){
				
                    circle1.SetParent(circle2.parent);
                    circle2.SetParent(circle1);
					
                    }
                else
                { 
                    circle2.SetParent(circle1.parent);
                    circle1.SetParent(circle2);
                }
				if (shadowObject != null) {
					// shadowObject is the last target whose trigger a circle entered. Scoring
					// needs both got flags at the moment of the tap.
					shadowObject.GetComponent<ShadowCircle> ().collide1 = shadowObject.GetComponent<ShadowCircle> ().got1;
					shadowObject.GetComponent<ShadowCircle> ().collide2 = shadowObject.GetComponent<ShadowCircle> ().got2;
					if (shadowObject.GetComponent<ShadowCircle> ().got1 || shadowObject.GetComponent<ShadowCircle> ().got2) {
						SoundManager.Instance.PlayTargetCollectSound ();
					} else {
						CircleManager.Instance.circle1.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
						CircleManager.Instance.circle2.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
						SoundManager.Instance.PlaySound (SoundManager.Instance.stepSound);
					}
                    if (shadowObject.GetComponent<ShadowCircle>().got1 && shadowObject.GetComponent<ShadowCircle>().got2) {
                        scored = true;

						shadowObject.GetComponent<ShadowCircle> ().DeadAnimation ();
						noOfDots--;
						// targetCollect counts only outside revival and tutorial. ResetDestination
						// subtracts it after a revival so collected targets are not respawned.
						if (!AdService.IS_IN_REVIVAL && !GlobalData.isInTutorial)
						{
							targetCollect++;
						}
                        if (noOfDots == 0)
                        {
							ClearCollectables ();
							LevelManager.Instance.OpenLevelPopup();
                        }
                        else
                        {
                            // Each scored target except the last adds a fifth of the bar.
                            timer.fillAmount += 0.2f;
                        }
                    }

                }
				else
				{
					SoundManager.Instance.PlaySound (SoundManager.Instance.stepSound);
				}
            }
		}
		// Holding speeds rotation by 0.15 per frame, up to 7.5. Release drops it to 3.5.
		if (Input.GetMouseButton (0) && !GlobalData.isInTutorial) {
			angularSpeed+=0.15f;
			if (angularSpeed > 7.5f) {
				angularSpeed = 7.5f;
			}
		}
		if(Input.GetMouseButtonUp(0))
		{
			angularSpeed = 3.5f;
		}

		// canTap is true only while the tutorial hand waits for a tap, so rotation freezes then.
		if (!gamepause && !canTap)
		{
			if (currentCircle1){
				circle1.Rotate(Vector3.forward * angularSpeed * rotateDirection);
				
			}
			else{
				// Negated so that, for the same rotateDirection, circle2 as pivot turns the
				// opposite way from circle1.
				circle2.Rotate(Vector3.forward * -1 * angularSpeed * rotateDirection);
				
			}
		}
		// The shields follow the circles' world positions each frame rather than being parented to
		// them.
		shield1.transform.position = circle1.position;
		shield2.transform.position = circle2.position;
	}


	/// <summary>
	/// Target count is 1 + level × 0.35: level 10 gives 4. Levels 30–40 scale that by 0.6: level 30
	/// gives 11, then 6. The count is capped at 10. The level is read from the "CurrentLevelNumber"
	/// PlayerPref.
	/// </summary>
	public IEnumerator ResetDestination(float delay)
	{
		yield return new WaitForSeconds(delay);
		noOfDots = 0;
		shieldFound = false;
		shield1.SetActive (false);
		shield2.SetActive (false);
		int dotsToSpawn =  1 + (int)(PlayerPrefs.GetInt ("CurrentLevelNumber") * 0.35f);
		if (PlayerPrefs.GetInt ("CurrentLevelNumber") >= 30 && PlayerPrefs.GetInt ("CurrentLevelNumber") <= 40) {
			dotsToSpawn =  (int)(dotsToSpawn *0.6f);
		}
		if (dotsToSpawn > 10)
		{
			dotsToSpawn = 10;
		}
		// After a revival, already collected targets are subtracted: 6 − 2 leaves 4. A result of
		// zero or below is recomputed from scratch further down.
		if (AdService.IS_IN_REVIVAL) { 
			dotsToSpawn -= targetCollect;
			targetCollect = 0;
			targetPresent = 0;
		}
		else
		{
			targetCollect = 0;
		}
		if (dotsToSpawn <= 0) {
			dotsToSpawn = 1 + (int)(PlayerPrefs.GetInt ("CurrentLevelNumber") * 0.35f);
			if (PlayerPrefs.GetInt ("CurrentLevelNumber") >= 30 && PlayerPrefs.GetInt ("CurrentLevelNumber") <= 40) {
				dotsToSpawn =  (int)(dotsToSpawn *0.6);
			}

		}
        if (dotsToSpawn > 10)
        {
            dotsToSpawn = 10;
        }

        // The tutorial spawns no copies and activates the prefab itself as its single target.
        if (GlobalData.isInTutorial)
        {
            dotsToSpawn = 0;
            prefabObject.SetActive(true);
        }
		circle2.SetParent (circle1);
		transform.GetChild (0).position = LevelManager.Instance.level.startPoint.position;
		transform.GetChild (0).localEulerAngles = Vector3.zero;
		targetPresent = dotsToSpawn;
		// If play ended during the delay, the coroutine stops with gamepause still true and
		// nothing spawned.
		if (!GlobalData.isInGamePlay) {
			yield break;
		}
		for (int i = 0; i < dotsToSpawn; i++)
		{
            noOfDots++;
			GameObject tempObj = Instantiate (prefabObject, prefabObject.transform.parent);
			// The trigger callbacks find a target by this name prefix in a collider's parent or
			// grandparent.
			tempObj.name = "twocircleshadow" + i;
            tempObj.SetActive(true);
			tempObj.transform.GetChild(0).localEulerAngles = Vector3.zero;
			tempObj.GetComponent<ShadowCircle> ().delay = Random.Range (0.3f, 1.5f);
			tempObj.transform.GetChild(0).GetComponent<SpriteRenderer>().color = barColor[levelNo];
			tempObj.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color = barColor[levelNo];
			tempObj.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().color = barColor[levelNo];
			starLeft = ScoreManager.score+1;
			// Jitter lies within a 0.25 radius, shifted by +0.12 on each axis.
			Vector2 randomPos = Random.insideUnitCircle * 0.25f;
			tempObj.transform.GetChild(0).localPosition = LevelManager.Instance.level.RandomTargetPosition()
				- new Vector3(randomPos.x-0.12f ,randomPos.y-0.12f, 0f);
			// The integer range gives 0–89, so the angle is 0–356 in 4-degree steps.
			tempObj.transform.GetChild(0).localEulerAngles = new Vector3(0,0,Random.Range(0,90)*4);

			targetParent.Add (tempObj);
		}
		if (!GlobalData.isInTutorial) {
			// The integer max is exclusive: 1–3 stars here, and 1–2 clocks below from level 5.
			int randStar = Random.Range (1, 4);
			for (int i = 0; i < randStar; i++) {
				Vector2 randomPos = Random.insideUnitCircle;
				Vector3 tempPos = LevelManager.Instance.level.RandomStarPosition () + new Vector3 (
					                  randomPos.x - (Random.insideUnitCircle.x * 0.5f - 0.25f), randomPos.y - (Random.insideUnitCircle.y * 0.5f - 0.25f), 0f);
				GameObject tempStar = Instantiate (star, star.transform.parent);
				tempStar.transform.localScale = star.transform.localScale;
				starParent.Add (tempStar);
				tempStar.SetActive (true);
				tempStar.transform.position = tempPos;
			}
		}
		if (!GlobalData.isInTutorial && LevelManager.CurrentLevel () > 4) {
			int randClock = Random.Range (1, 3);
			for (int i = 0; i < randClock; i++) {
				Vector2 randomPos = Random.insideUnitCircle;
				Vector3 tempPos = LevelManager.Instance.level.RandomStarPosition () + new Vector3 (
					                  randomPos.x - (Random.insideUnitCircle.x * 0.5f - 0.25f), randomPos.y - (Random.insideUnitCircle.y * 0.5f - 0.25f), 0f);
				GameObject tempClock = Instantiate (clock, clock.transform.parent);
				tempClock.transform.localScale = clock.transform.localScale;
				starParent.Add (tempClock);
				tempClock.SetActive (true);
				tempClock.transform.position = tempPos;
			}
		}

		if (!GlobalData.isInTutorial && LevelManager.Instance.level.hasShield ()) {
			Vector2 randomPos = Random.insideUnitCircle;
			Vector3 tempPos = LevelManager.Instance.level.RandomShieldPosition ();
			GameObject tempShield = Instantiate (shieldUI, shieldUI.transform.parent);
			tempShield.transform.localScale = shieldUI.transform.localScale;
			starParent.Add (tempShield);
			tempShield.SetActive (true);
			tempShield.transform.position = tempPos;
		}

		yield return new WaitForSeconds(delay * 0.25f);

		// Up to 1000 tries for a point within 3.5 of the first child but farther than 2.5. If none
		// is found, obs1 keeps its old position.
		for(int j =0; j< 1000; j++)
		{
		Vector3 tempVec = Random.insideUnitCircle * 3.5f;
		tempVec = transform.GetChild(0).position + tempVec;
		if(Vector3.Distance(transform.GetChild(0).position,tempVec) >2.5f)
		{
			obs1.transform.localPosition = tempVec;
			break;
			}
		}
		scored = false;
		timer.fillAmount = 1;
		timer.color = timerColor;
		Manager.ScoreIncreaseEvent();
		// Unpausing comes last, so taps work only once the round is fully set up.
		gamepause = false;
	}


	void HitWall()
	{

		// borderReset blocks further Border triggers for 0.1 s. Stepping once in the new direction
		// immediately moves the circle back off the wall.
		borderReset = true;
		Invoke ("ResetBorderReset", 0.1f);
		rotateDirection *= -1;
		if (currentCircle1){
			circle1.Rotate(Vector3.forward * angularSpeed * rotateDirection);
		}
		else{
			circle2.Rotate(Vector3.forward * -1 * angularSpeed   * rotateDirection);
		}

	}

	void OnTriggerEnter2D(Collider2D col)
	{
        
		// A shadow collider may sit on a child or grandchild of the target root. currentShadow is
		// only set while it is empty.
		if (col.tag == "circle-1-shadow")
		{
			foundOne = true;
			GameObject targetObj = null;
			if (col.transform.parent.name.Contains ("twocircleshadow")) {
				targetObj = col.transform.parent.gameObject;
			} else if (col.transform.parent.parent.name.Contains ("twocircleshadow")) {
				targetObj = col.transform.parent.parent.gameObject;
			}
			shadowObject = targetObj;
			if (shadowObject) {
				shadowObject.GetComponent<ShadowCircle> ().got1 = true;  
			}
			if (currentShadow == null) {
				currentShadow = targetObj.GetComponent<ShadowCircle> ();
			}
		}
		else if (col.tag == "circle-2-shadow")
		{
			foundOne = true;
			GameObject targetObj = null;
			if (col.transform.parent.name.Contains ("twocircleshadow")) {
				targetObj = col.transform.parent.gameObject;
			} else if (col.transform.parent.parent.name.Contains ("twocircleshadow")) {
				targetObj = col.transform.parent.parent.gameObject;
			}
			shadowObject = targetObj;
			if (shadowObject) {
				shadowObject.GetComponent<ShadowCircle> ().got2 = true;  
			}
			if (currentShadow == null) {
				currentShadow = targetObj.GetComponent<ShadowCircle> ();
			}
		}
		if (col.CompareTag ("Star"))
		{
            QuestService.SendStarCollectEvent(1);
            // Disabling the collider stops a second pickup while the star flies away. Flight time
            // is 0.4 × distance / 10, so 5 units gives 0.2 s. The X tween destroys the star when
            // it finishes.
            col.enabled = false;
            float delayMovement = 0.4f * Vector3.Distance (col.transform.position, LevelManager.Instance.starUI.transform.position)/ 10f;
			LeanTween.moveLocalX (col.gameObject, LevelManager.Instance.starUI.transform.GetChild (0).position.x, delayMovement).setEase (LeanTweenType.easeInQuad).setOnComplete (
				delegate {Destroy(col.gameObject);});
			LeanTween.moveLocalY (col.gameObject, LevelManager.Instance.starUI.transform.GetChild (0).position.y, delayMovement * 0.9f).setEase (LeanTweenType.easeOutCubic);
			LeanTween.scale (col.gameObject, new Vector3 (0, 0, 0), delayMovement).setDelay(delayMovement * 0.35f);
            Manager.RubyScoreIncreaseEvent();
		}
		if (col.CompareTag ("Shield")) {
			SoundManager.Instance.PlaySound (SoundManager.Instance.shieldCollect);

			Destroy (col.gameObject);
			shield1.SetActive (true);
			shield2.SetActive (true);
			shieldFound = true;
            QuestService.SendShieldCollectEvent(1);

		}
		if (col.CompareTag ("Clock")) {
			// Adds 0.3 to the timer. Image.fillAmount clamps to 1.
			timer.fillAmount += 0.3f;
			col.enabled = false;
			SoundManager.Instance.PlaySound (SoundManager.Instance.timeCollect);
			float delayMovement = 0.4f * Vector3.Distance (col.transform.position, timer.transform.position)/ 70f;
			LeanTween.moveLocalX (col.gameObject, timer.transform.position.x, delayMovement).setEase (LeanTweenType.easeInQuad).setOnComplete (
				delegate {Destroy(col.gameObject);});
			LeanTween.moveLocalY (col.gameObject, bar.transform.position.y, delayMovement * 0.9f).setEase (LeanTweenType.easeOutCubic);
			LeanTween.scale (col.gameObject, new Vector3 (0, 0, 0), delayMovement).setDelay(delayMovement * 0.25f);
		}
		if (col.CompareTag ("Border") && !borderReset) {
			SoundManager.Instance.PlayWallHitSound ();
			HitWall();
		}
		// Requiring both circles to be active stops a second hit after one circle is gone. The
		// orbiting circle is the one at risk: when circle1 is the pivot, shield2 absorbs the hit
		// and bounces it like a wall.
		if(col.CompareTag("Spike") && circle1.gameObject.activeInHierarchy && circle2.gameObject.activeInHierarchy)
		{
			if (currentCircle1) {
				if (shield2.activeInHierarchy) {
					shield2.SetActive (false);
					SoundManager.Instance.PlaySound (SoundManager.Instance.shieldBroken);
					HitWall ();
					return;
				}
				circle1.SetParent (transform);
				circle1.GetChild (0).SetParent (transform);
				circle2.gameObject.SetActive (false);
				circle2.SetParent (transform);
				explosion.transform.position = circle2.transform.position;
			}
			else
			{
				if (shield1.activeInHierarchy) {
					shield1.SetActive (false);
					SoundManager.Instance.PlaySound (SoundManager.Instance.shieldBroken);
					HitWall ();
					return;
				}
				circle1.SetParent (transform);
				circle2.SetParent (transform);
				circle1.GetChild (0).SetParent (transform);
				circle1.gameObject.SetActive (false);
				explosion.transform.position = circle1.transform.position;
			}
			SoundManager.Instance.PlayExplodeSound ();
			explosion.SetActive (true);
			timer.gameObject.SetActive (false);
			GlobalData.isInGamePlay = false;
			Camera.main.GetComponent<CameraShake>().ShakeCamera(0.3f,0.1f,0.001f);
			Invoke ("CallGameover", 1f);
		}
		if (col.tag == "Tutorial")
		{
			canTap = true;
			col.gameObject.SetActive (false);
			tapHand.SetActive (true);
		}
	}
	/// <summary>
	/// Same outcome as a spike hit, with the lost circle picked by its name.
	/// </summary>
	public void RotatingCircleHit(GameObject circle)
	{
		if (!GlobalData.isInGamePlay) {
			return;
		}
        if (circle.name == circle2.name)
        {
			if (shield2.activeInHierarchy) {
				shield2.SetActive (false);
				SoundManager.Instance.PlaySound (SoundManager.Instance.shieldBroken);
				HitWall ();
				return;
			}
			circle1.SetParent (transform);
			circle1.GetChild (0).SetParent (transform);
			circle2.gameObject.SetActive (false);
			circle2.SetParent (transform);
			explosion.transform.position = circle2.transform.position;
		}
		else
		{
			if (shield1.activeInHierarchy) {
				shield1.SetActive (false);
				SoundManager.Instance.PlaySound (SoundManager.Instance.shieldBroken);
				HitWall ();
				return;
			}
			circle1.SetParent (transform);
			circle2.SetParent (transform);
			circle1.GetChild (0).SetParent (transform);
			circle1.gameObject.SetActive (false);
			explosion.transform.position = circle1.transform.position;
		}
        SoundManager.Instance.PlayExplodeSound();
        explosion.SetActive(true);
        timer.gameObject.SetActive(false);
        GlobalData.isInGamePlay = false;
        Camera.main.GetComponent<CameraShake>().ShakeCamera(0.3f, 0.1f, 0.001f);
        Invoke("CallGameover", 1f);
    }
	void CallGameover()
	{
		Manager.GameOverEvent ();
	}
	void ResetBorderReset()
	{
		borderReset = false;
	}
	void OnCollisionEnter2D(Collision2D col)
	{
        // Physical border collisions flip direction without the borderReset guard.
        if (col.collider.CompareTag ("Border")) {
			rotateDirection *= -1;
		}
	}

	public void Restart()
	{
        // Reloads the scene that is currently loaded.
        Navigation.Instance.LoadLevel(Application.loadedLevelName);
	}
	void OnTriggerExit2D(Collider2D col)
	{
        // Clearing the flag on exit means a tap scores only while both circles still overlap the
        // target.
        if (col.tag == "circle-1-shadow")
        {
            GameObject targetObj = null;
            if (col.transform.parent.name.Contains("twocircleshadow"))
            {
                targetObj = col.transform.parent.gameObject;
            }
            else if (col.transform.parent.parent.name.Contains("twocircleshadow"))
            {
                targetObj = col.transform.parent.parent.gameObject;
            }
			targetObj.GetComponent<ShadowCircle> ().got1 = false; 
        }
        else if (col.tag == "circle-2-shadow")
        {
            GameObject targetObj = null;
            if (col.transform.parent.name.Contains("twocircleshadow"))
            {
				targetObj = col.transform.parent.gameObject;
            }
            else if (col.transform.parent.parent.name.Contains("twocircleshadow"))
            {
                targetObj = col.transform.parent.parent.gameObject;
            }
			targetObj.GetComponent<ShadowCircle> ().got2 = false; 
        }
	}
}
