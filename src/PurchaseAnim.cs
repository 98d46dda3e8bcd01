/*
 * Changes the "vc" balance through IStore and animates the shown number counting up or down.
 * GiveCurrency and TakeCurrency pick the balance Text pair of the active scene, or none for other
 * scenes, and run the counter on the Instance singleton. The counter hides the main text, steps
 * the shadow text from the old balance, and then swaps the two back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PurchaseAnim : MonoBehaviour
{
    public static PurchaseAnim Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void GiveCurrency(int amount)
    {
        if (SceneManager.GetActiveScene().name == "GamePlay")
        {
            // Coroutines start on Instance rather than this, so they run on the first object that
            // registered, whichever object was called.
            Instance.StartCoroutine(GiveS(amount, ScoreHandler.Instance.star, ScoreHandler.Instance.starShadow));
        }
        else if (SceneManager.GetActiveScene().name == "Purchase")
        {
            Instance.StartCoroutine(GiveS(amount, PurchasePage.Instance.UIStarBalance, PurchasePage.Instance.UIStarShadow));
        }
        else if (SceneManager.GetActiveScene().name == "IncentiveWheel")
        {
            Instance.StartCoroutine(GiveS(amount, IncentiveWheel.Instance.UIBalance, IncentiveWheel.Instance.UIBalanceShadow));
        }
        else
        {
            Instance.StartCoroutine(GiveS(amount, null, null));
        }
    }

    public void TakeCurrency(int amount)
    {
        if (SceneManager.GetActiveScene().name == "GamePlay")
        {
            Instance.StartCoroutine(TakeS(amount, ScoreHandler.Instance.star, ScoreHandler.Instance.starShadow));
        }
        else if (SceneManager.GetActiveScene().name == "Purchase")
        {
            Instance.StartCoroutine(TakeS(amount, PurchasePage.Instance.UIStarBalance, PurchasePage.Instance.UIStarShadow));
        }
        else if (SceneManager.GetActiveScene().name == "IncentiveWheel")
        {
            Instance.StartCoroutine(TakeS(amount, IncentiveWheel.Instance.UIBalance, IncentiveWheel.Instance.UIBalanceShadow));
        }
        else
        {
            Instance.StartCoroutine(TakeS(amount, null, null));
        }
    }

    IEnumerator GiveS(int amount, Text main, Text shadow)
    {
        var lastBalance = IStore.GetBalance("vc");
        // The store is credited in full at once; the loop below only animates the text from the
        // balance read before the credit.
        IStore.Give("vc", amount);

        if (!main || !shadow)
        {
            yield return null;
        }

        if (main) { main.gameObject.SetActive(false); }
        if (shadow) { shadow.gameObject.SetActive(true); }
        // Integer step size: amounts over 25 move in steps of amount/25, and smaller amounts count
        // by 1. For example, 60 gives step 2, so the loop runs 30 times for i = 2, 4, …, 60.
        var amountToGive = amount > 25 ? (amount / 25) : 1;

        var i = amountToGive;

        for (; i <= amount; i += amountToGive)
        {
            
            lastBalance += amountToGive;
            
            if (shadow)
            {
                shadow.text = "" + lastBalance;
            }
            yield return Wait.SP_04;
        }

        if (main) { main.gameObject.SetActive(true); }
        if (shadow) { shadow.gameObject.SetActive(false); }

        // After the loop, i is one step past the last counted value, so amount - i + amountToGive
        // is the part the steps missed. For example, amount 51 with step 2 gives 25 steps adding
        // 50, i ends at 52, and 51 - 52 + 2 = 1.
        if (i > amount && shadow)
        {

            shadow.text = "" + (lastBalance + (amount - i + amountToGive));
        }
    }

    IEnumerator TakeS(int amount, Text main, Text shadow)
    {

        var lastBalance = IStore.GetBalance("vc");
        // Mirrors GiveS: the store is charged at once, and the text counts down with the same step
        // and remainder math.
        IStore.Take("vc", amount);

        if (!main || !shadow)
        {
            yield return null;
        }

        var amountToGive = amount > 25 ? (amount / 25) : 1;

        var i = amountToGive;

        if (main) { main.gameObject.SetActive(false); }
        if (shadow) { shadow.gameObject.SetActive(true); }

        for (; i <= amount; i += amountToGive)
        {
            lastBalance -= amountToGive;
            
            if (shadow)
            {
                shadow.text = "" + lastBalance;
            }
            yield return Wait.SP_04;
        }

        if (main) { main.gameObject.SetActive(true); }
        if (shadow) { shadow.gameObject.SetActive(false); }
        
        if (i > amount && shadow)
        {
            shadow.text = "" + (lastBalance - (amount - i + amountToGive));
        }
    }

    /// <summary>
    /// Unlike GiveS, this pays into the store itself, one step per Wait.SP_04, and adds the
    /// remainder at the end.
    /// </summary>
    IEnumerator Give(int amount)
    {
        
        var amountToGive = amount > 25 ? (amount / 25) : 1;

        var i = amountToGive;

        for (; i <= amount; i += amountToGive)
        {
            IStore.Give("vc", amountToGive);
            yield return Wait.SP_04;
        }

        if (i > amount)
        {
            IStore.Give("vc", (amount - i + amountToGive));
        }
    }
    
    IEnumerator Take(int amount)
    {
        var amountToGive = amount > 25 ? (amount / 25) : 1;
        
        var i = amountToGive;
        for (; i <= amount; i += amountToGive)
        {
            IStore.Take("vc", amountToGive);
            yield return Wait.SP_04;
        }

        if (i > amount)
        {
            IStore.Take("vc", (amount - i + amountToGive));
        }
    }
}
