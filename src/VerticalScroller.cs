using System.Collections.Generic;
using UnityEngine;

public class VerticalScroller : MonoBehaviour
{
    public bool enableEdgeScrolling;
    public float maxHeight;
    public float minHeight;
    public float edgeSize;
    public float scrollSpeed;


    public GameObject rockPrefab;
    public float rockPrefabHeight;
    public float currentRockDepth;

    public SpriteRenderer backgroudPrefab;	// The colour of this object is changed to procedurally make the background
    public float backgroundPrefabHeight;	// The height range of the prefab for spawning the next background sprite
    public float currentBackgroundDepth;	// The depth down to which the background has been generated
    public List<Color> backgroundColors;    // The colours of the background for when they spawn

    private void Update()
    {
        //use edge scrolling
        if (enableEdgeScrolling)
        {
            // Cursor bands edgeSize pixels tall at the top and bottom scroll at scrollSpeed units
            // per second.
            if (Input.mousePosition.y >= Screen.height - edgeSize) transform.position += Vector3.up * Time.deltaTime * scrollSpeed;
            if (Input.mousePosition.y <= edgeSize) transform.position += Vector3.down * Time.deltaTime * scrollSpeed;
        }
        //use mouse scroll
        transform.position += Vector3.up * Input.mouseScrollDelta.y * scrollSpeed / 10;
        // Clamping comes after both edge and wheel movement, so both stay within
        // minHeight..maxHeight.
        float yPos = Mathf.Clamp(transform.position.y, minHeight, maxHeight);
        transform.position = new Vector3(transform.position.x, yPos, transform.position.z);
        //keep rocks spawned/background generated
        while (currentRockDepth > yPos) spawnRocks();
        while (currentBackgroundDepth + backgroundPrefabHeight * 3 > yPos) spawnBackground();
    }

    private void spawnRocks()
    {
        GameObject rockLayer = Instantiate(rockPrefab);
        // Each tile is placed one height below the current depth, then the depth moves down.
        rockLayer.transform.position = Vector3.up * (currentRockDepth - rockPrefabHeight);
        currentRockDepth -= rockPrefabHeight;
    }

    private void spawnBackground()
    {
        SpriteRenderer backgroundLayer = Instantiate(backgroudPrefab);
        // Colours cycle through the list. With height 10, depth 0 gives index 1 and depth -10
        // gives index 2, wrapping at Count.
        int colorIndex = (int) ((- currentBackgroundDepth + backgroundPrefabHeight) / backgroundPrefabHeight) % backgroundColors.Count;
        backgroundLayer.color = backgroundColors[colorIndex];
        backgroundLayer.transform.position = Vector3.up * (currentBackgroundDepth - backgroundPrefabHeight);
        currentBackgroundDepth -= backgroundPrefabHeight;
    }
}
