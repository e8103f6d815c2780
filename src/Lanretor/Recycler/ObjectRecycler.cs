using System;
using System.Collections.Generic;
using Lanretor.Util;
using UnityEngine;

namespace Lanretor.Recycler
{
	/// <summary>
	/// Pools of objects by key. Spawn hands out an active instance: an inactive one of the pool's
	/// when there is one, else a new copy of the pool's prefab.
	/// </summary>
	[AddComponentMenu("Lanretor/Managers/Object Recycler")]
	public class ObjectRecycler : SingletonBehaviour<ObjectRecycler>
	{
		[Serializable]
		public class Pool
		{
			public string key;
			public GameObject prefab;
		}

		public List<Pool> pools = new List<Pool>();

		private Dictionary<string, List<GameObject>> _instances = new Dictionary<string, List<GameObject>>();

		public static GameObject Spawn(string poolKey)
		{
			return Instance.SpawnFromPool(poolKey);
		}

		private GameObject SpawnFromPool(string poolKey)
		{
			List<GameObject> instances;
			if (!_instances.TryGetValue(poolKey, out instances))
			{
				instances = new List<GameObject>();
				_instances.Add(poolKey, instances);
			}
			GameObject instance = instances.Find(x => x != null && !x.activeSelf);
			if (instance == null)
			{
				instance = Instantiate(pools.Find(x => x.key == poolKey).prefab, transform);
				instances.Add(instance);
			}
			instance.SetActive(true);
			return instance;
		}
	}
}
