/*
 * Relays trigger enter, exit and stay events from this object's collider to a delegate, tagged
 * with an index so one receiver can tell several forwarders apart. PhysicsClawMotorFaked sets
 * index and delegate on each of its grab colliders. CollisionPair carries the two colliders and
 * the index, and two pairs compare equal when all three match.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CollisionForwarder : MonoBehaviour
{
    public int index;
    private Collider myCollider;
    public ICollisionForwarder collisionDelegate;

    private void Start()
    {
        myCollider = GetComponent<Collider>();        
    }

	public void OnTriggerEnter(Collider collider)
	{
        if (collisionDelegate != null)
        {
            collisionDelegate.OnColliderTriggerEnter(new CollisionPair(this.myCollider, collider, index));
        }
	}

    public void OnTriggerExit(Collider collider)
	{
        if (collisionDelegate != null)
        {
            collisionDelegate.OnColliderTriggerExit(new CollisionPair(this.myCollider, collider, index));
        }
	}

    public void OnTriggerStay(Collider collider)
    {
        if (collisionDelegate != null)
        {
            collisionDelegate.OnColliderTriggerStay(new CollisionPair(this.myCollider, collider, index));
        }
    }
}

public class CollisionPair
{
	public Collider trigger;
	public Collider target;
    public int index;

	public CollisionPair(Collider trigger, Collider target, int index)
	{
        this.trigger = trigger;
        this.target = target;
        this.index = index;
	}

    public override bool Equals(object obj)
    {
        // If parameter is null return false.
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        CollisionPair p = (CollisionPair)obj;

		// Colliders are compared by Unity's == operator, so two separately built pairs with the
		// same trigger, target and index are equal.
		return (trigger == p.trigger && target == p.target && index == p.index);
    }	
}
