using UnityEngine;

/// <summary>
/// A saved item of a machine: its key and where it lay. Vector3 and Quaternion are kept in their
/// serializable forms, since the save is written with BinaryFormatter.
/// </summary>
[System.Serializable]
public class ItemSpawnData
{
	public string key;
	public SerializableVector3 position;
	public SerializableQuaternion rotation;

	public ItemSpawnData(string key, Vector3 position, Quaternion rotation)
	{
		this.key = key;
		this.position = position;
		this.rotation = rotation;
	}
}
