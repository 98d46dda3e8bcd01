/*
 * Changes scenes behind a full-screen fading panel and handles the device back key. Update moves
 * the panel's alpha every frame in the direction held in fadeDir. The loaders set that direction
 * to opaque, wait fadeSpeed seconds, then load the scene; the sceneLoaded handler turns the fade
 * back toward transparent one frame later. The back key checks a fixed priority list of open
 * overlays and closes the first one it finds. Only when no overlay is open does it pause gameplay
 * or call Back. Other scripts reach this object through the static Instance.
 */
using System.Collections;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Navigation : MonoBehaviour
{
    /// <summary>
    /// Set only while empty. Unity's overloaded null check also treats a destroyed instance as
    /// empty, so an instance in a newly loaded scene can take over.
    /// </summary>
    public static Navigation Instance;

    private FeaturedAdUi fAd;
    public Image loadingPanel;
    /// <summary>
    /// Blocks repeat string-based loads until the pending Load coroutine has called LoadScene.
    /// </summary>
    private bool isPressed = false;
    private float lastTime;

    public float fadeSpeed = .8f;
    /// <summary>
    /// Starts opaque with fadeDir at -1, so each new instance begins by fading the panel out.
    /// </summary>
    private float alpha = 1;
    private int fadeDir = -1;

    public enum LEVEL
    {
        GAMEPLAY,
        PURCHASE,
        STAT,
        LANGUAGE,
        MORE
    }

    void Awake()
    {
        if (Instance == null)
        {
            Init();
        }
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void Init()
    {
        Instance = this;
    }

    public void LoadLevel(string levelName)
    {
        // This runs before the isPressed guard, so the stat counter stops even when a load is
        // already pending.
        if (levelName == "GamePlay")
        {
            if (Stat.Instance)
                Stat.Instance.StopCountingSeconds();
        }

        if (isPressed)
            return;

        isPressed = true;
        GlobalData.isInGamePlay = false;
        if (FBUI.Instance)
            FBUI.Instance.fbButton.SetActive(false);
        
        StartCoroutine(Load(levelName));
    }

    public void LoadLevel(LEVEL levelNo)
    {
        // Goes straight to the coroutine, without the isPressed guard and without the flag and
        // button changes made by the string overload.
        StartCoroutine(Load((int)levelNo));
    }

    public void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    void Update()
    {
        // Moves alpha by a fraction of its full range each frame. With fadeSpeed 0.8 and a 1/60 s
        // frame, the step is about 0.021, so a full fade takes about 0.8 seconds.
        alpha += fadeDir * (Time.deltaTime / fadeSpeed);
        alpha = Mathf.Clamp01(alpha);

        // The exact comparison works because Clamp01 pins alpha to 0 once a step undershoots it.
        if (alpha == 0)
            loadingPanel.gameObject.SetActive(false);
        else
            loadingPanel.gameObject.SetActive(true);

        loadingPanel.color = new Color(loadingPanel.color.r, loadingPanel.color.g, loadingPanel.color.b, alpha);

        // Only the first matching branch runs, so an open overlay always takes the key before
        // pause or Back.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (FBUI.Instance && FBUI.Instance.backdrop.activeInHierarchy)
            {
                if (FBUI.Instance)
                {
                    FBUI.Instance.ToggleFBBar(FBUI.Instance.fbButton.transform);
                }
            }
            else if (FeaturedAdUi.isOpen)
            {
                FeaturedAdUi.self.OnClickCloseButton();
            }
            else if (NewUpdate.Instance && NewUpdate.isNotificationPopUpOpen)
            {
                NewUpdate.Instance.HideNotification();
            }
            else if (com.ralvetro.services.PushNotificationService.PushNotification.Instance &&
                     com.ralvetro.services.PushNotificationService.PushNotification.isNotificationPopUpOpen)
            {
                com.ralvetro.services.PushNotificationService.PushNotification.Instance.HideNotification();
            }
            else if (Notification.Notify.canvas.activeSelf)
            {
                Notification.Notify.ClosePopUp();
            }
            else if (GlobalData.isInGamePlay && !GlobalData.isInTutorial)
            {
                Manager.Instance.DoPause();
            }
            else if (ListButton.Instance && ListButton.Instance.val)
            {
                if (SceneManager.GetActiveScene().name == "GamePlay" && !GlobalData.isInTutorial)
                {
                    ListButton.Instance.ValueChange();
                }
                else
                {
                    Back();
                }
            }
            else
                Back();
        }
    }

    public void Back()
    {
        // In the GamePlay scene there are three outcomes. The exit popup is offered only when no
        // game or tutorial is running or has run. A tutorial started from gameplay returns to
        // gameplay. Any other state clears the tutorial and gameplay flags, stores tutorial value
        // 3, and reloads GamePlay.
        if (SceneManager.GetActiveScene().name == "GamePlay")
        {
            if (!GlobalData.isInTutorial && !Manager.wasInGameplay && !GlobalData.isInGamePlay &&
                !GlobalData.hasGameStarted)
            {
                Notification.Notify.OpenPopUp(
                    Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.exit)),
                    Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.quit_game)),
                    Notification.TYPE.EXIT);
            }
            else if (GlobalData.isInTutorial && Manager.wasInGameplay)
            {
                Instance.LoadLevel("GamePlay");
            }
            else
            {
                GlobalData.isInTutorial = false;
                GlobalData.isInGamePlay = false;
                Manager.gameStarted = false;
                PlayerPrefs.SetInt("FirstTimeTutorial", 3);
                Instance.LoadLevel("GamePlay");
            }
        }
        else
        {
            Instance.LoadLevel("GamePlay");
        }
    }

    void OnApplicationPause()
    {
        if (GlobalData.isInGamePlay && !GlobalData.isInTutorial)
        {
            Manager.Instance.DoPause();
        }
    }

    /// <summary>
    /// Each fade helper sets the direction and then waits fadeSpeed seconds, which is the time
    /// Update needs to cross the full alpha range.
    /// </summary>
    public IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(BeginFade(1));
    }

    public IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(BeginFade(-1));
    }

    /// <summary>
    /// Fades toward opaque for delay seconds, then toward transparent for another delay. A delay
    /// shorter than fadeSpeed turns back before the panel is fully covered.
    /// </summary>
    public IEnumerator FadeInOut(float delay = .8f)
    {
        float temp = fadeSpeed;
        fadeDir = 1;
        yield return new WaitForSeconds(delay);
        fadeDir = -1;
        yield return new WaitForSeconds(delay);
        fadeSpeed = temp;
    }

    public void FadeIO(float delay = .8f)
    {
        StartCoroutine(FadeInOut(delay));
    }

    IEnumerator Load(string levelName)
    {
        // Waiting fadeSpeed lets Update bring alpha to 1 before the switch, so the load happens
        // behind a covered screen.
        BeginFade(1);
        yield return new WaitForSeconds(fadeSpeed);
        SceneManager.LoadScene(levelName);
        // Clears the guard set in LoadLevel so the next string-based load is accepted.
        isPressed = false;
    }

    IEnumerator Load(int levelNo)
    {
        BeginFade(1);
        yield return new WaitForSeconds(fadeSpeed);
        SceneManager.LoadScene(levelNo);
    }

    /// <summary>
    /// Returns fadeSpeed so that callers can wait exactly one full fade.
    /// </summary>
    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return fadeSpeed;
    }

    IEnumerator StartFading()
    {
        // Waiting until the end of the frame delays the fade-out until the newly loaded scene has
        // rendered its first frame.
        yield return new WaitForEndOfFrame();
        BeginFade(-1);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        StartCoroutine(StartFading());
    }
}
