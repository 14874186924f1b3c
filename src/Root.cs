/*
 * FindYourRoots caches every Root on this object and its descendants, itself included.
 */
using UnityEngine;

public class Root : MonoBehaviour
{
    public bool canInteract;
    public Root[] childrenRoots;

    public void FindYourRoots()
    {
        childrenRoots = GetComponentsInChildren<Root>();
    }

}
