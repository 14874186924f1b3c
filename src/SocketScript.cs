/*
 * A click starts placement from this socket; its pivot marks where the ghost spawns.
 */
using UnityEngine;

public class SocketScript : MonoBehaviour
{
    public RootFilamentScript rootFilament;
    public Blink halo;
    public Transform pivot;

    private void OnMouseDown()
    {
        if (RootPlacementController.selectedSocket == null)
        {
            RootPlacementController.selectSocket(this);
        }
    }
}
