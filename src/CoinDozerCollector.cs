/*
 * Plays a random coin-drop sound through this object's AudioSource whenever OnCollect runs.
 */
using UnityEngine;

public class CoinDozerCollector : CollectArea<DozerItem>
{
    public AudioSource audioSource;
    
    void Start() {
        audioSource = GetComponent<AudioSource>();
    }
    
    protected override void OnCollect () {
        // Integer Random.Range excludes its upper bound, so the clip suffix is 1 or 2.
        Grid.soundManager.PlaySingle(audioSource,"cp_coindrop_bottom" + Random.Range(1,3));
    }
}
