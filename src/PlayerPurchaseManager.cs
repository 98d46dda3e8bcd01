/*
 * Keeps purchase-related state for the shop and controls the bonus button for unlocking a
 * character. Start sets the static Instance if none is set, then at the end of the first frame
 * grants "char0" one unit. SelectPlayer is static and stores the chosen entry's index in Manager
 * and PlayerPrefs. While enabled, the component listens for currency balance changes. On each
 * change it hides BonusCurrency's unlock button, then shows it again only if the success panel is
 * inactive, the "vc" balance is at least 25, and some item is still unowned. CheckToShowPlayer
 * applies the same test with a threshold of 50.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPurchaseManager : MonoBehaviour
{
    public const string CLOCK_SELECT = "keyClockSelect";
    public const string CURRENT_CHARACTER = "CURRENT_CHARACTER";
    public static PlayerPurchaseManager Instance;
    public GameObject playerCharacterHolder;
    public GameObject[] purchasableItems;

    public Jersey currentJersey;
    public CharacterSprites currentChar;


    /// <summary>
    /// Reused on each call to UnlockRandomCharacter and cleared first, so it holds only the current
    /// unowned indices.
    /// </summary>
    private List<int> randomCharacterUniquelist = new List<int>();
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        StartCoroutine(InitObjects());
    }

    IEnumerator InitObjects()
    {
        yield return new WaitForEndOfFrame();


        // This runs on every start, not only the first.
        IStore.Give("char0", 1);
    }

    public void GetLastSelectedPlayer(string KEY_PLAYER, bool leftSide = true)
    {
        // GetString returns an empty string for a missing key, in which case the search is
        // skipped.
        string letter = PlayerPrefs.GetString(KEY_PLAYER);

        if (letter != string.Empty)
        {
            for (int i = 0; i < purchasableItems.Length; i++)
            {
                GameObject item = purchasableItems[i];
                if (letter == item.name)
                {
                    break;
                }
            }
        }
    }
    public void UnlockRandomCharacter()
    {
        randomCharacterUniquelist.Clear();

        // Collects the indices of unowned items. For example, with 5 items where 0 and 2 are
        // owned, the list is [1, 3, 4].
        for (int i = 0; i < purchasableItems.Length; i++)
        {
            if (!IStore.IsPurchased(purchasableItems[i].name))
                randomCharacterUniquelist.Add(i);
        }
        if (randomCharacterUniquelist.Count == 0)
            return;

        // The integer Range excludes its maximum, so with 3 candidates rand is 0, 1 or 2. For
        // example, 1 picks item index 3.
        int rand = UnityEngine.Random.Range(0, randomCharacterUniquelist.Count);

        GameObject go = purchasableItems[randomCharacterUniquelist[rand]];

        // The handoff to BonusCurrency happens only when the balance is at least 25.
        if (!IStore.IsPurchased(go.name) && IStore.GetBalance("vc") >= 25)
        {
            BonusCurrency.Instance.UnlockCharacter(go);
        }
    }

    public static void SelectPlayer(PlayerInfo playerInfo)
    {
        // Nothing is stored unless a PurchasePage instance exists.
        if (PurchasePage.Instance)
        {
            Manager.currentBaseIndex = playerInfo.index;
            PlayerPrefs.SetInt(CLOCK_SELECT, playerInfo.index);
        }
    }

    void OnEnable()
    {
        // Subscribing here and removing the handler in OnDisable means it runs only while this
        // component is enabled.
        Soomla.Store.StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
    }

    void OnDisable()
    {
        Soomla.Store.StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
    }

    void OnCurrencyBalanceChanged(Soomla.Store.VirtualCurrency vc, int amount, int am)
    {
        // Hiding the button first means it stays hidden whenever any later condition fails.
        if (BonusCurrency.Instance)
            BonusCurrency.Instance.unlockCharacterButton.SetActive(false);


        if (BonusCurrency.Instance && !BonusCurrency.Instance.characterUnlockSuccess.activeSelf && IStore.GetBalance("vc") >= 25 && IsCharactersAvailable())
        {

            BonusCurrency.Instance.unlockCharacterButton.SetActive(true);

        }
    }
    private void EnableAll()
    {
        BonusCurrency.Instance.unlockCharacterButton.transform.GetChild(1).gameObject.SetActive(true);
        BonusCurrency.Instance.unlockCharacterButton.transform.GetChild(2).gameObject.SetActive(true);
        BonusCurrency.Instance.unlockCharacterButton.transform.GetChild(3).gameObject.SetActive(true);
    }

    public void CheckToShowPlayer()
    {
        if (BonusCurrency.Instance)
            BonusCurrency.Instance.unlockCharacterButton.SetActive(false);

        // This needs a balance of 50, where the balance-change handler needs only 25.
        if (BonusCurrency.Instance && !BonusCurrency.Instance.characterUnlockSuccess.activeSelf && IStore.GetBalance("vc") >= 50 && IsCharactersAvailable())
        {
            BonusCurrency.Instance.unlockCharacterButton.SetActive(true);
            UnlockCharacterAnim();
        }
    }

    private void UnlockCharacterAnim()
    {
    }

    /// <summary>
    /// Returns true at the first unowned item, and false for an empty array.
    /// </summary>
    private bool IsCharactersAvailable()
    {
        for (int i = 0; i < purchasableItems.Length; i++)
        {
            GameObject go = purchasableItems[i];
            if (!IStore.IsPurchased(go.name))
                return true;
        }
        return false;
    }
}
