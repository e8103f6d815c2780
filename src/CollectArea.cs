/*
 * Trigger area that hands each entering object carrying a T component to an optional delegate and
 * then destroys it.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CollectArea<T> : MonoBehaviour where T : BaseItem
{
    public ICollectArea<T> collectDelegate;

    public Collider collecter;
    
    void Start ()
    {
        collecter = GetComponent<Collider>();
    }
    
    private void OnTriggerEnter (Collider collider)
    {
        // OnCollect runs for every trigger entry, including objects without a T component.
        OnCollect();
        T eventItem = collider.GetComponent<T>();
        if (eventItem != null) {
            if (collectDelegate != null) {
                collectDelegate.DidCollectItem(eventItem);
            }
            // The delegate is called first, so it still receives the item before removal.
            Destroy(eventItem.gameObject);
        }
    }

    protected virtual void OnCollect ()
    {
    }
}
