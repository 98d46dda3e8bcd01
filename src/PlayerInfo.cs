/*
 * Drives one shop entry, which is a character, hammer or ball according to myType. Start shows the
 * entry's price. Select goes to Buy, which chooses one of three paths. If the item is owned, it
 * only selects it. If the price is in virtual currency and the "vc" balance covers it, it grants
 * the item and selects it. Otherwise it raises the not-enough-money event and may reveal an
 * ad-unlock button. Selecting stores the index through PlayerPurchaseManager, resets the backdrop
 * of every entry of the same type with DeselectAll, and then sets this entry's backdrop to the
 * selected sprite. UnlockForAds registers this entry with PurchasePage before it requests a video
 * ad.
 */
using UnityEngine;
using com.ralvetro.services.Analytics;
using com.ralvetro.services.Quest;
using UnityEngine.UI;
using System.Linq.Expressions;

public class PlayerInfo : MonoBehaviour
{
    public Sprite selectedSprite;   // For selected related particle, backdrop imageshave two different sprítes. This is a selected sprite.
    public Sprite deslectedSprite;  // This is a deselected sprite. GameObject.
    public Image bg;    //Backdrop images.
    public GameObject playerParticle;   // For refactoring ParticleSystem.
    public GameObject playerDestroyParticle;
    public SpriteRenderer playerMainSprite;
    public GameObject itemImage;    //Locked images.
    public GameObject price;    // Price location & count.
    public GameObject lockedItemImage;  //Result character.
    public Color bgColor;   // For selected backdrop special color.
    public Color levelColor;
    public Color barColor;
    public GameObject adUnlock;
    public Image backdrop;  // General backdrop.
    /// <summary>
    /// Passed to PlayerPurchaseManager.SelectPlayer and, for characters, stored under
    /// CURRENT_CHARACTER.
    /// </summary>
    public int index; //pattern.

    /// <summary>
    /// Chooses which PurchasePage list DeselectAll resets and whether SetCurrentItems writes
    /// anything.
    /// </summary>
    public PType myType = PType.CHARACTER;

    public delegate void OnNotEnoughMoney();
    /// <summary>
    /// Static, so one subscriber list is shared by all entries.
    /// </summary>
    public static event OnNotEnoughMoney onNotEnoughMoney;
    public delegate void PlayButton(GameObject go);

    // Use this for initialization
    void Start()
    {
        // Shows -1 when GetAmountForItem finds no virtual-currency price for this object's name.
        price.GetComponent<Text>().text = GetAmountForItem(gameObject.name) + " ";
    }

    public void Select()
    {
        Buy();

    }

    public void DeselectAll()
    {
        // Resets the other entries of the same type only, giving each the deselected sprite at
        // scale 1.75. Callers then apply their own selected sprite afterwards.
        if (myType == PType.HAMMER)
        {
            for (int i = 0; i < PurchasePage.hammers.Count; i++)
            {
                GameObject entry = PurchasePage.hammers[i];
                PlayerInfo current = entry.GetComponent<PlayerInfo>();
                current.bg.sprite = current.deslectedSprite;
                current.bg.transform.localScale = new Vector3(1.75f, 1.75f, 1);
            }

        }
        else if (myType == PType.CHARACTER)
        {
            for (int i = 0; i < PurchasePage.platforms.Count; i++)
            {
                GameObject entry = PurchasePage.platforms[i];
                PlayerInfo current = entry.GetComponent<PlayerInfo>();
                current.bg.sprite = current.deslectedSprite;
                current.bg.transform.localScale = new Vector3(1.75f, 1.75f, 1);
            }
        }
        else if (myType == PType.BALL)
        {
            for (int i = 0; i < PurchasePage.ballList.Count; i++)
            {
                GameObject entry = PurchasePage.ballList[i];
                PlayerInfo current = entry.GetComponent<PlayerInfo>();
                current.bg.sprite = current.deslectedSprite;
                current.bg.transform.localScale = new Vector3(1.75f, 1.75f, 1);
            }

        }

    }

    public static void NotEnoughMoneyEvent()
    {
        onNotEnoughMoney();
    }

    public void UnlockForAds()
    {
        // Records this entry first, so PurchasePage knows which item the video ad is for.
        PurchasePage.Instance.SetSelectedPlayer(this);
        AdScheme.Instance.ShowVideoAd(VideoType.UNLOCK_ITEM);
    }
    [HideInInspector]
    public void Unlock()
    {
        //unlock on purchase and click
        IStore.Give(gameObject.name, 1);
        QuestService.SendUnlockCharacterEvent(1);

        PlayerPurchaseManager.SelectPlayer(this);
        backdrop.color = bgColor;
        PurchasePage.SetPlayerStatus(this, true,true);

        DeselectAll();
        bg.sprite = selectedSprite;
        bg.transform.localScale = new Vector3(1.75f, 1.75f, 1);

        SetCurrentItems();
        itemImage.GetComponent<Image>().color = new Color(1, 1, 1, 1);            
        // The popup's title and message are looked up by the member names of Messages fields.
        Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)),
        Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.successfully_purchased)), Notification.TYPE.SUCCESS);
        // Plays the unlock sound one second later. Invoke finds the method by this string, so it
        // must match PlaySound.
        Invoke("PlaySound", 1f);
    }

    private void PlaySound () {
        SoundManager.Instance.PlaySound(SoundManager.Instance.charUnlock);        
    }

    public void SetUnlock()
    {
        PurchasePage.Instance.SetSelectedPlayer(this);
        PlayerPurchaseManager.SelectPlayer(this);
        DeselectAll();
        bg.sprite = selectedSprite;
        // Enlarges the selected backdrop to 2.1, against the 1.75 that DeselectAll uses.
        bg.transform.localScale = new Vector3(2.1f, 2.1f, 1f);
        backdrop.color = bgColor;
        SetCurrentItems();
    }

    private void SetCurrentItems()
    {
        // Only characters persist their index here; hammers and balls store nothing.
        if (myType == PType.CHARACTER)
            PlayerPrefs.SetInt(PlayerPurchaseManager.CURRENT_CHARACTER, index);
    }

    /// <summary>
    /// Returns the amount only when the store item is bought with another virtual item. An unknown
    /// id, or any other purchase type, gives -1.
    /// </summary>
    public int GetAmountForItem(string itemID) {
        int price = -1;
        Soomla.Store.VirtualItem v = Soomla.Store.StoreInfo.GetItemByItemId(itemID);
		if (v is Soomla.Store.PurchasableVirtualItem) {
			Soomla.Store.PurchaseType pt = ((Soomla.Store.PurchasableVirtualItem)v).PurchaseType;
				if (pt is Soomla.Store.PurchaseWithVirtualItem) {
					price = ((Soomla.Store.PurchaseWithVirtualItem)pt).Amount;
				}
		}

        return price;
    }

    private void Buy()
    {
        // Owned items are only reselected, with no charge.
        if (IStore.IsPurchased(gameObject.name))
        {
            SetUnlock();
        }
        else if (GetAmountForItem(gameObject.name) >= 0 && IStore.GetBalance("vc") >= GetAmountForItem(gameObject.name))
        {
            IStore.Give(gameObject.name, 1);
            QuestService.SendUnlockCharacterEvent(1);
            com.ralvetro.services.Analytics.AnalyticsService.ReportCharacterPurchase(gameObject.name);
            // Hands the price to the purchase animation, after the item has already been granted.
            PurchaseAnim.Instance.TakeCurrency(GetAmountForItem(gameObject.name));
            PlayerPurchaseManager.SelectPlayer(this);
            backdrop.color = bgColor;
            PurchasePage.SetPlayerStatus(this, true,true);
            SoundManager.Instance.PlaySound(SoundManager.Instance.charUnlock);

            DeselectAll();
            bg.sprite = selectedSprite;
            bg.transform.localScale = new Vector3(2.1f, 2.1f, 1f);
            SetCurrentItems();
            itemImage.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)),
            Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.successfully_purchased)), Notification.TYPE.SUCCESS);
        }
        else if (onNotEnoughMoney != null)
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughCurrency);
            onNotEnoughMoney();

            // The ad-unlock button appears only when the button exists and a video is available.
            if (adUnlock && AdService.IsVideoAvailable())
            {
                var position = adUnlock.transform.localPosition;
                // If hidden, the button slides from the parent's origin to its saved position over
                // 0.2 s; if already shown, it stays where it is.
                if (!adUnlock.activeSelf)
                {
                    adUnlock.transform.localPosition = Vector3.zero;
                    LeanTween.moveLocal(adUnlock, position, 0.2f);
                }
                adUnlock.SetActive(true);
            }
        }
    }
}
