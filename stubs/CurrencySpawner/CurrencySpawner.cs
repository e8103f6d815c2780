// Replacement for the currency-particle library the game's PACurrencySpawner builds on: a burst of
// cvc.count particles flies from start to end; as each lands its callback hears the running amount
// (startAmount + value per particle), then DidFinishEarn. No renderer: the flight is timed only.
using System.Collections;
using UnityEngine;

public struct CurrencyValueCount
{
    public int count;
    public float value;
    public CurrencyValueCount(int count, float value) { this.count = count; this.value = value; }
}

public class CurrencyBurstData
{
    public string key;
    public CurrencyValueCount cvc;
    public ICurrencyCallback callback;
    public float startAmount;
    public int skipCount;
    public CurrencyBurstData(string key, CurrencyValueCount cvc) { this.key = key; this.cvc = cvc; }
}

public class CurrencyItem : MonoBehaviour { }

public class CurrencyBurst : MonoBehaviour
{
    public CurrencyItem particlePrefab;

    protected virtual CurrencyItem NewParticle(Sprite sprite)
    {
        return new GameObject("CurrencyItem").AddComponent<CurrencyItem>();
    }

    /// <summary>Flies the burst's particles one after another and reports each landing.</summary>
    public IEnumerator Fly(Sprite sprite, CurrencyBurstData data, float flightTime)
    {
        float amount = data.startAmount;
        for (int i = 0; i < data.cvc.count; i++)
        {
            CurrencyItem particle = NewParticle(sprite);
            yield return new WaitForSeconds(flightTime / Mathf.Max(1, data.cvc.count));
            Destroy(particle.gameObject);
            amount += data.cvc.value;
            if (i >= data.skipCount && data.callback != null) data.callback.DidEarnCurrency(data.key, amount);
        }
        if (data.callback != null) data.callback.DidFinishEarn(data.key);
        Destroy(gameObject);
    }
}

public class CurrencySpawner : MonoBehaviour
{
    public CurrencyBurst burstPrefab;
    public float flightTime = 1f;

    protected virtual void Awake() { }

    public void SpawnParticle(Vector3 start, Vector3 end, CurrencyBurstData data) { SpawnParticle(null, data, start, end); }

    public void SpawnParticle(Sprite sprite, CurrencyBurstData data, Vector3 start, Vector3 end)
    {
        CurrencyBurst burst = burstPrefab != null ? Instantiate(burstPrefab, transform) : new GameObject("CurrencyBurst").AddComponent<CurrencyBurst>();
        burst.transform.position = start;
        burst.StartCoroutine(burst.Fly(sprite, data, flightTime));
    }
}
