/*
 * Asset mapping cell types to prefabs; PrefabForCellType returns the first prefab whose cellType
 * matches, or null if none does.
 */
using UnityEngine;

[CreateAssetMenu]
public class RewardPrefab : ScriptableObject {
    public RewardPair[] list;

    public GameObject PrefabForCellType(CellType type)
    {
        foreach (var pair in list)
        {
            if (type == pair.cellType)
            {
                return pair.prefab;
            }
        }
        return null;
    }
}

[System.Serializable]
public class RewardPair
{
    public CellType cellType;
    public GameObject prefab;
}
