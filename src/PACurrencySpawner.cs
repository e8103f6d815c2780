/*
 * Singleton spawner that sends currency and reward particles to the on-screen coin panel. Awake
 * keeps the first instance and removes later ones. CoinCountForValue splits an amount into a
 * particle count and a value per particle. Each spawn method builds burst data that ends at the
 * current coin panel and passes it to the base spawner. For the coins key, the panel itself is the
 * burst callback.
 */
using UnityEngine;

public class PACurrencySpawner : CurrencySpawner
{
    public static PACurrencySpawner instance;
    public static PACurrencySpawner Instance
    {
        get
        {
            return instance;
        }
        private set
        {
            instance = value;
        }
    }

    public CoinPanel modalCoinPanel;

    private CoinPanel coinPanel;

    protected override void Awake()
    {
        if (Instance != null)
        {
            if (Instance != this)
            {
                // A duplicate destroys its whole game object and skips base.Awake.
                Destroy(this.gameObject);
            }
        }
        else
        {
            Instance = this;
            base.Awake();
        }
    }

    /// <summary>
    /// Below 10, each unit is one particle: 7 gives 7 particles worth 1. Up to 500 gives 10
    /// particles, so 250 gives 10 worth 25. Up to 1500 gives 20, and above that 30, so 3000 gives
    /// 30 worth 100.
    /// </summary>
    public static CurrencyValueCount CoinCountForValue(int coinValue)
    {
        if (coinValue < 10)
        {
            return new CurrencyValueCount(coinValue, 1.0f);
        }
        else if (coinValue <= 500)
        {
            int count = 10;
            float value = coinValue / (float)count;

            return new CurrencyValueCount(count, value);
        }
        else if (coinValue <= 1500)
        {                             
            int count = 20;
            float value = coinValue / (float)count;

            return new CurrencyValueCount(count, value);
        }
        int highestCount = 30;
        float highestValue = coinValue / (float)highestCount;

        return new CurrencyValueCount(highestCount, highestValue);
    }

    public CoinPanel CoinPanel
    {
        get
        {
            // An active modal panel takes priority. Otherwise the panel tagged CoinPanel is used,
            // and if none is found the last cached panel is returned, which may be null.
            if (modalCoinPanel != null && modalCoinPanel.isActiveAndEnabled)
            {
                coinPanel = modalCoinPanel;
            }
            else
            {
                GameObject go = GameObject.FindWithTag("CoinPanel");
                if (go != null)
                {
                    coinPanel = go.GetComponent<CoinPanel>();
                }
            }

            return coinPanel;
        }
    }

	public virtual void SpawnItem(Vector3 start, float startAmount, CurrencyValueCount cvc, string key, int skipCount = 0) {
		ICurrencyCallback callback = null;

		if(key == "coins")
			callback = CoinPanel;	

		Vector3 end = CoinPanel.transform.position;
		CurrencyBurstData cbd = new CurrencyBurstData(key, cvc);
		cbd.callback = callback;
		cbd.startAmount = startAmount;
		cbd.skipCount = skipCount;

		SpawnParticle(start, end, cbd);
	}

	public virtual void SpawnDaily(Vector3 start, float startAmount, CurrencyValueCount cvc, string key, int skipCount = 0) {
		ICurrencyCallback callback = null;

		if(key == "coins")
			callback = CoinPanel;

		Vector3 end = CoinPanel.transform.position;
		CurrencyBurstData cbd = new CurrencyBurstData(key, cvc);
		cbd.callback = callback;
		cbd.startAmount = startAmount;
		cbd.skipCount = skipCount;

		SpawnParticle(start, end, cbd);
	}

	/// <summary>
	/// This overload takes the callback from the caller instead of choosing it by key.
	/// </summary>
	public virtual void SpawnDaily(ICurrencyCallback callback, Vector3 start, float startAmount, CurrencyValueCount cvc, string key, int skipCount = 0) {
		Vector3 end = CoinPanel.transform.position;
		CurrencyBurstData cbd = new CurrencyBurstData(key, cvc);
		cbd.callback = callback;
		cbd.startAmount = startAmount;
		cbd.skipCount = skipCount;

		SpawnParticle(start, end, cbd);
	}

    public void SpawnRewardParticle(Sprite particleSprite, ICurrencyCallback callback, Vector3 start, float startAmount, CurrencyValueCount cvc, string key, int skipCount = 0)
    {
		// Unlike the other spawn methods here, this one returns early when no coin panel is found.
		if (CoinPanel == null) {return;}
        Vector3 end = CoinPanel.transform.position;
        CurrencyBurstData cbd = new CurrencyBurstData(key, cvc);
        cbd.callback = callback;
        cbd.startAmount = startAmount;
        cbd.skipCount = skipCount;

        SpawnParticle(particleSprite, cbd, start, end);
    }

}
