using UnityEngine;

namespace Lanretor.Util
{
	/// <summary>
	/// A data asset whose fields are kept as JSON (Resources.Load reads them from a JSON file).
	/// </summary>
	public class ScriptableJSONObject : ScriptableObject
	{
	}
}
