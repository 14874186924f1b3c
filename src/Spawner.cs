/*
 * Fills one depth layer with water nodes and rocks. In Start, each spawner takes the next layer
 * number from GameManager, and layer 0 spawns nothing. Water rolls once at every layer, once more
 * above 30 and again above 60, while rocks always spawn. Each object takes a random entry from
 * spawnLocations and removes it, so no two share a point. The list must hold at least as many
 * entries as objects spawned here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public List<GameObject> spawnLocations;

    [SerializeField] public SO_SpawnData data;

    public int layer;
    private int index;

    // Start is called before the first frame update
    void Start()
    {

        GameManager.Instance.IncrementIndex(ref layer);
        if (layer != 0)
        {
            Resource1();
            if (layer > 30) Resource2();
            if (layer > 60) Resource3();
            Rocks();
        }
    }
    void Resource1()
    {
        // Random.Range on integers gives 1 to 99. With waterSpawnRate1 at 20 and layer 25, the
        // threshold is 20 + 2 × 2.5 = 25, so 25 of the 99 rolls succeed.
        if (UnityEngine.Random.Range(1, 100) <= data.waterSpawnRate1 + Mathf.Floor(layer / 10) * 2.5f)
        {
            index = UnityEngine.Random.Range(0, spawnLocations.Count);
            GameObject go = SpawnObjectAtLocation(data.ResourceNodesPrefabs[0], spawnLocations[index]);
            spawnLocations.RemoveAt(index);
            // With waterValueBase 5, layer 25, waterValueMultiplier 2 and range (1,3), the amount
            // is 11 + 2 × [1,3], so 13 to 17.
            float amountBase = data.waterValueBase + Mathf.Floor(layer / 10) * 3;
            float amountMultiplier = data.waterValueMultiplier + Mathf.Floor(layer / 30) * 1;
            Vector2 amountRange = data.waterValueRandomRange[layer];
            go.GetComponent<ResourceAmount>().HarvestableAmount = amountBase + amountMultiplier * UnityEngine.Random.Range(amountRange.x, amountRange.y);
        }
    }

    void Resource2()
    {
        // Layer 45 gives 1 × 2.5 + 2.5 = 5, so rolls 1 to 5 succeed.
        if (UnityEngine.Random.Range(1, 100) <= (Mathf.Floor(layer / 30) * 2.5f) + 2.5f)
        {
            index = UnityEngine.Random.Range(0, spawnLocations.Count);
            GameObject go = SpawnObjectAtLocation(data.ResourceNodesPrefabs[0], spawnLocations[index]);
            spawnLocations.RemoveAt(index);
            float amountBase = data.waterValueBase + Mathf.Floor(layer / 10) * 3;
            float amountMultiplier = data.waterValueMultiplier + Mathf.Floor(layer / 30) * 1;
            Vector2 amountRange = data.waterValueRandomRange[layer];
            go.GetComponent<ResourceAmount>().HarvestableAmount = amountBase + amountMultiplier * UnityEngine.Random.Range(amountRange.x, amountRange.y);
        }
    }

    void Resource3()
    {
        // Layer 75 gives 2 × 2.5 − 2.5 = 2.5, so only rolls 1 and 2 succeed.
        if (UnityEngine.Random.Range(1, 100) <= (Mathf.Floor(layer / 30) * 2.5f) - 2.5f)
        {
            index = UnityEngine.Random.Range(0, spawnLocations.Count);
            GameObject go = SpawnObjectAtLocation(data.ResourceNodesPrefabs[0], spawnLocations[index]);
            spawnLocations.RemoveAt(index);
            float amountBase = data.waterValueBase + Mathf.Floor(layer / 10) * 3;
            float amountMultiplier = data.waterValueMultiplier + Mathf.Floor(layer / 30) * 1;
            Vector2 amountRange = data.waterValueRandomRange[layer];
            go.GetComponent<ResourceAmount>().HarvestableAmount = amountBase + amountMultiplier * UnityEngine.Random.Range(amountRange.x, amountRange.y);
        }
    }

    void Rocks()
    {
        UnityEngine.Random.Range(1, 100);
        float rockNumber;
        // Adds one rock per full 30 layers; layer 65 with a base of 3 gives 5.
        rockNumber = data.numberOfRocksPerLayer + Mathf.Floor(layer / 30) * 1;

        for (int i = 0; i < rockNumber; i++)
        {
            index = UnityEngine.Random.Range(0, spawnLocations.Count);
            SpawnObjectAtLocation(data.RockPrefabs[UnityEngine.Random.Range(0, data.RockPrefabs.Count)], spawnLocations[index]);
            spawnLocations.RemoveAt(index);
        }
    }

    GameObject SpawnObjectAtLocation(GameObject obj, GameObject spawnPoint)
    {
        GameObject go = Instantiate(obj);
        // The object has no parent, so localPosition is its world position, jittered by up to ±20
        // on x and ±10 on y.
        go.transform.localPosition = spawnPoint.transform.position + new Vector3(UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(-10f, 10f), 0);
        return go;
    }
}
