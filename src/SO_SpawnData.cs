/*
 * Tuning asset that Spawner reads: resource and rock prefabs, water chances and amounts, and rocks
 * per layer.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/SpawnData", order = 1)]
public class SO_SpawnData : ScriptableObject
{
    [SerializeField] public List<GameObject> ResourceNodesPrefabs;
    public List<GameObject> RockPrefabs;

    [SerializeField] public int waterValueBase;
    [SerializeField] public int waterValueMultiplier;
    /// <summary>
    /// Spawner indexes this array by layer, so it needs an entry at every layer index that spawns
    /// water.
    /// </summary>
    [SerializeField] public Vector2[] waterValueRandomRange;
    [SerializeField] public float waterSpawnRate1;
    [SerializeField] public float waterSpawnRate2;
    [SerializeField] public int waterSpawnRate2_Offset;

    [SerializeField] public float waterSpawnRate3;

    [SerializeField] public int waterSpawnRate3_Offset;

    /// <summary>
    /// Base rock count, to which Spawner adds one per 30 layers.
    /// </summary>
    [SerializeField] public int numberOfRocksPerLayer;
}
