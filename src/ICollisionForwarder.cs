/// <summary>
/// Receives forwarded trigger enter, exit and stay events as CollisionPair values.
/// </summary>
public interface ICollisionForwarder
{
	void OnColliderTriggerEnter(CollisionPair pair);
	void OnColliderTriggerExit(CollisionPair pair);
	void OnColliderTriggerStay(CollisionPair pair);
}
