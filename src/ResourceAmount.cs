/*
 * Leaves an extractor root adds on harvest, set to zero once taken.
 */
using UnityEngine;

public class ResourceAmount : MonoBehaviour
{

    public float HarvestableAmount;
}
