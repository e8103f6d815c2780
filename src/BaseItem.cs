/*
 * Shared item base holding a key, spawn rotation and prize flag; GetValue returns 0 unless a
 * subclass overrides it.
 */
using UnityEngine;

public class BaseItem : MonoBehaviour
{
	public string key;
	public Vector3 spawnRotation;
    public bool isPrize;

    public virtual int GetValue() {
        return 0;
    }

}
