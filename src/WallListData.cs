using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The prize wall's collections, one a shelf: the prizes a machine gives.
/// </summary>
[CreateAssetMenu]
public class WallListData : ScriptableObject
{
	[System.Serializable]
	public class Collection
	{
		public string name;
		public List<WallItem> items;
	}

	public List<Collection> collections;
}
