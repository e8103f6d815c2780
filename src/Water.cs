/*
 * When something enters the trigger, spawns recycled splash particles at that object and plays a
 * water-drop sound at its position.
 */
using UnityEngine;

using Lanretor.Recycler;

public class Water : MonoBehaviour
{
    void OnTriggerEnter (Collider collider)
    {
        GameObject go = ObjectRecycler.Spawn("splash_particles");
        go.transform.position = collider.transform.position;
        Grid.soundManager.PlaySingleAtPoint("cp_drop_on_water", collider.transform.position);
        
    }
}
