using UnityEngine;

/// <summary>
/// Plain float fields so a Quaternion value can be serialized; components are copied as is, with no
/// normalizing.
/// </summary>
[System.Serializable]
public struct SerializableQuaternion
{
	public float x;

	public float y;

	public float z;

	public float w;

	public SerializableQuaternion(float rX, float rY, float rZ, float rW)
	{
		x = rX;
		y = rY;
		z = rZ;
		w = rW;
	}

	/// <summary>
	/// Returns a string representation of the object
	/// </summary>
	/// <returns></returns>
	public override string ToString()
	{
		// Formats as "[x, y, z, w]", e.g. identity gives "[0, 0, 0, 1]".
		return string.Format("[{0}, {1}, {2}, {3}]", x, y, z, w);
	}

	/// <summary>
	/// Automatic conversion from SerializableQuaternion to Quaternion
	/// </summary>
	/// <param name="rValue"></param>
	/// <returns></returns>
	public static implicit operator Quaternion(SerializableQuaternion rValue)
	{
		return new Quaternion(rValue.x, rValue.y, rValue.z, rValue.w);
	}

	/// <summary>
	/// Automatic conversion from Quaternion to SerializableQuaternion
	/// </summary>
	/// <param name="rValue"></param>
	/// <returns></returns>
	public static implicit operator SerializableQuaternion(Quaternion rValue)
	{
		return new SerializableQuaternion(rValue.x, rValue.y, rValue.z, rValue.w);
	}
}
