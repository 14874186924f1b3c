/*
 * Runs root placement as a static state machine that all scripts share. A socket click stores the
 * selected socket, and a selector click then spawns a ghost of the chosen root at that socket's
 * pivot. Each frame the ghost turns to follow the cursor and is coloured by whether it overlaps an
 * obstacle. A later click confirms the placement: it spends leaves, adjusts the socket count and
 * turns the ghost into a placed root whose sockets join the open list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RootPlacementController : MonoBehaviour
{
    public static RootScript rootBeingPlaced;
    public static SocketScript selectedSocket;
    public static RootScript rootGhost;
    public List<SocketScript> initialSockets;
    public static List<SocketScript> sockets;
    public static List<RootSelector> selectors;
    public static LeavesScript leavesScript;

    private bool mouseReleased;

    /// <summary>
    /// Only the first click counts until confirmPlacement clears selectedSocket. The chosen halo
    /// stays lit and steady, the socket object is hidden, and every selector halo lights up as the
    /// next cue.
    /// </summary>
    public static void selectSocket(SocketScript socket)
    {
        if (selectedSocket == null)
        {
            selectedSocket = socket;
            sockets.ForEach(s => s.halo.gameObject.SetActive(false));
            selectedSocket.halo.gameObject.SetActive(true);
            selectedSocket.halo.blinking = false;
            selectedSocket.gameObject.SetActive(false);
            selectors.ForEach(s => s.halo.gameObject.SetActive(true));
        }
    }

    public static void selectRoot(RootScript root)
    {
        // Needs a socket chosen first, and it is ignored while a ghost is already being placed.
        if (selectedSocket != null && rootBeingPlaced == null)
        {
            selectedSocket.halo.gameObject.SetActive(false);
            rootBeingPlaced = root;
            Vector3 pos = selectedSocket.pivot.position;
            // The ghost is never destroyed on confirm, so this instance itself becomes the placed
            // root.
            rootGhost = Instantiate(rootBeingPlaced, pos, Quaternion.identity);
            updateGhostRotation();
            selectors.ForEach(s => s.halo.gameObject.SetActive(false));
        }
    }

    /// <summary>
    /// The overlap test is the same one updateGhostRotation uses for colouring. A blocked placement
    /// changes nothing, so the ghost stays and can be turned and clicked again.
    /// </summary>
    public static void confirmPlacement()
    {
        bool canPlace = true;
        rootGhost.colliders.ForEach(c => {
            if (c.IsTouchingLayers(LayerMask.GetMask("Obstacles"))) canPlace = false;
        });
        if (!canPlace) return;
        sockets.Remove(selectedSocket);
        Destroy(selectedSocket.pivot.gameObject);
        selectedSocket = null;
        rootBeingPlaced = null;
        rootGhost.sockets.ForEach(s => sockets.Add(s));
        // Depth band from the y position; for example, y = −364 gives |−350| / 50 = 7.
        rootGhost.layer = (int)Mathf.Abs((rootGhost.transform.position.y + 14) / 50);
        sockets.ForEach(s => s.halo.gameObject.SetActive(true));
        // Net socket change is 0 for ONE, +1 for TWO, +2 for THREE and −1 for EXTR. The counter is
        // changed before setLeaves, so the game-over check sees the new count. At layer 7, a THREE
        // costs 9 leaves.
        if (rootGhost.Type == RootScript.RootType.ONE) leavesScript.setLeaves(leavesScript.leaves - calcBaseRootCost(rootGhost.layer));
        if (rootGhost.Type == RootScript.RootType.TWO)
        {
            leavesScript.sockets += 1;
            leavesScript.setLeaves(leavesScript.leaves - calcBaseRootCost(rootGhost.layer) * 2);
        }
        if (rootGhost.Type == RootScript.RootType.THREE)
        {
            leavesScript.sockets += 2;
            leavesScript.setLeaves(leavesScript.leaves - calcBaseRootCost(rootGhost.layer) * 3);
        }
        if (rootGhost.Type == RootScript.RootType.EXTR)
        {
            leavesScript.sockets -= 1;
            if (rootGhost.colliders[0].IsTouchingLayers(LayerMask.GetMask("ResourceNode")))
            {
                // Reads up to five contacts of the first collider and takes the first whose
                // collider is on the ResourceNode layer.
                ContactPoint2D[] contacts = new ContactPoint2D[5];
                rootGhost.colliders[0].GetContacts(contacts);
                ContactPoint2D contact = contacts.ToList().Find(c => c.collider != null && c.collider.gameObject.layer == LayerMask.NameToLayer("ResourceNode"));
                ResourceAmount r = contact.collider.GetComponent<ResourceAmount>();
                leavesScript.setLeaves(leavesScript.leaves + (int)r.HarvestableAmount);
                // Zeroing the amount stops a second extractor from harvesting the same node.
                r.HarvestableAmount = 0;
            }
            // The cost comes after the harvest, so a cost the harvest covers ends no game.
            // Extractor cost is 3 × (1 + layer/10), so layer 12 costs 6. Base cost is layer/3 + 1,
            // so layer 7 costs 3.
            leavesScript.setLeaves(leavesScript.leaves - calcExtractorCost(rootGhost.layer));
        }
        // Clearing the ghost ends placement, and Update then resets mouseReleased.
        rootGhost = null;
    }

    private static int calcBaseRootCost(int layer)
    {
        return layer / 3 + 1;
    }

    private static int calcExtractorCost(int layer)
    {
        return (layer / 10 + 1) * 3;
    }

    /// <summary>
    /// The direction runs from the cursor to the ghost. A cursor straight below gives angle 0, and
    /// one straight above gives 180. The filament then receives the same angle in radians.
    /// </summary>
    public static void updateGhostRotation()
    {
        if (selectedSocket != null && rootGhost != null)
        {
            // A z of minus the camera's z puts the converted point at the camera's distance along
            // its view.
            Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z);
            mousePos = Camera.main.ScreenToWorldPoint(mousePos);
            Vector3 ghostPos = rootGhost.transform.position;
            Vector3 directionVector = ghostPos - mousePos;
            float angle = -Vector2.SignedAngle(directionVector, Vector2.up);
            Quaternion newRot = Quaternion.Euler(0, 0, angle);
            rootGhost.transform.SetPositionAndRotation(ghostPos, newRot);
            selectedSocket.rootFilament.setAngle(angle * (Mathf.PI / 180));
            bool canPlace = true;
            rootGhost.colliders.ForEach(c => {
                if (c.IsTouchingLayers(LayerMask.GetMask("Obstacles"))) canPlace = false;
            });
            rootGhost.endings.ForEach(sr => sr.sprite = canPlace ? rootGhost.greenSprite : rootGhost.brownSprite);
            rootGhost.sockets.ForEach(s => s.rootFilament.thisRoot.spriteShape = canPlace ? s.rootFilament.green : s.rootFilament.brown);
        }
    }

    void Start()
    {
        // This assigns the same list object, so sockets added later also appear in initialSockets.
        sockets = initialSockets;
        leavesScript = FindObjectOfType<LeavesScript>();
    }

    /// <summary>
    /// The static list outlives a scene reload, so it is replaced here before any RootSelector
    /// Start adds to it.
    /// </summary>
    private void Awake()
    {
        selectors = new List<RootSelector>();
    }

    /// <summary>
    /// A mouse-up must follow the ghost's creation, so the press that picked the root type cannot
    /// also confirm the placement.
    /// </summary>
    void Update()
    {
        updateGhostRotation();
        if (rootGhost != null && Input.GetMouseButtonUp(0)) mouseReleased = true;
        if (rootGhost != null && Input.GetMouseButtonDown(0) && mouseReleased) confirmPlacement();
        if (rootGhost == null) mouseReleased = false;
    }
}
