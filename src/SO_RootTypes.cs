/*
 * Asset of root prefabs; PlayerController previews the first entry.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/SpawnManagerScriptableObject", order = 1)]
public class SO_RootTypes : ScriptableObject
{
    [SerializeField] public GameObject[] root;
}
