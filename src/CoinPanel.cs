/*
 * Shows the player's coin total and a refill countdown, kept current through callbacks registered
 * with the coin manager while the panel is enabled. Currency callbacks can also set the shown
 * total directly, and SpendCoin spawns a banner that shows coins being spent.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinPanel : MonoBehaviour, ICurrencyCallback
{
    public CoinTimer coinTimer;
    public Text coinCountText;
    public Button buyButton;
    public JellyBouncer bouncer;
    public GameObject coinBannerPrefab;
    public Transform coinTransfer;
    public RectTransform bannerParent;
    public bool willUpdateImmediately = true;

    /// <summary>
    /// The total is refreshed before subscribing so the panel is correct at once; OnDisable removes
    /// the same three handlers.
    /// </summary>
    private void OnEnable ()
    {
        SetCoinCount(Grid.coinManager.Coins);
        Grid.coinManager.AddReference(OnUpdateCoin, OnCoinTimerCount, OnCoinLimitReached);
    }

    private void OnDisable ()
    {
        Grid.coinManager.RemoveReference(OnUpdateCoin, OnCoinTimerCount, OnCoinLimitReached);
    }

    public void SetCoinTimer (int remainingTime)
    {
        coinTimer.ShowTimer(true);
        coinTimer.SetTimeRemaining(remainingTime);
    }

    public void SetCoinCount (int coinCount)
    {
        if (coinCountText != null) {
            coinCountText.text = GetCoinString(coinCount);
        }
    }

    public void HideTimer ()
    {
        coinTimer.ShowTimer(false);
    }

    public void OnUpdateCoin ()
    {
        // When willUpdateImmediately is false, coin-manager updates are ignored and the label only
        // changes through SetCoinCount or DidEarnCurrency.
        if (willUpdateImmediately) {
            SetCoinCount(Grid.coinManager.Coins);
        }        
    }

    public void OnCoinTimerCount (int remainingTime)
    {
        SetCoinTimer(remainingTime);
    }

    /// <summary>
    /// Reaching the coin limit hides the countdown; a later timer tick shows it again through
    /// SetCoinTimer.
    /// </summary>
    public void OnCoinLimitReached ()
    {
        HideTimer();
    }

    #region ICurrencyCallback

    public void DidEarnCurrency (string type, float amount)
    {
        // The amount replaces the shown total and is truncated, so 12.9 shows as 12.
        SetCoinCount((int)amount);
    }

    public void DidFinishEarn (string type)
    {
        
    }

    #endregion

    private string GetCoinString (int coinCount)
    {
        return PAUtils.Instance.FormatNumber(coinCount);
    }

    public void EnableBuyButton(bool enabled)
    {
        buyButton.interactable = enabled;
    }

    public void SpendCoin(int amount)
    {
        // Each call creates a new banner; CoinBanner places it under bannerParent relative to
        // coinTransfer.
        GameObject go = Instantiate(coinBannerPrefab);
        go.GetComponent<CoinBanner>().SpendAt(bannerParent, coinTransfer, amount);
        go.GetComponent<CoinBanner>().Resize(36f);
        // The rotation is reset after SpendAt has placed the banner.
        go.transform.localRotation = Quaternion.identity;
    }
}
