/*
 * Registers itself with the placement controller and, when clicked, starts a ghost of rootPrefab.
 * The click is ignored unless a socket is already selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class RootSelector : MonoBehaviour
{
    public RootScript rootPrefab;
    public Blink halo;

    // Start is called before the first frame update
    void Start()
    {
        // The list is created here if this Start runs while it is null.
        if (RootPlacementController.selectors == null)
        {
            RootPlacementController.selectors = new List<RootSelector>();
        }
        RootPlacementController.selectors.Add(this);
    }

    private void OnMouseDown()
    {
        RootPlacementController.selectRoot(rootPrefab);
    }
}
