/*
 * Contract to spawn a given GameObject.
 */
using UnityEngine;

public interface IItemSpawn {
	
	void Spawn (GameObject obj);
}
