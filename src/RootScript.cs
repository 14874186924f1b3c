/*
 * Data on a placeable root. Type picks the cost and socket rule in confirmPlacement, and layer is
 * set at placement from the y position.
 */
using System.Collections.Generic;
using UnityEngine;

public class RootScript : MonoBehaviour
{
    public enum RootType
    {
        ONE,
        TWO,
        THREE,
        EXTR
    }

    public RootType Type;
    public bool ignoreGameOver;
    public List<SocketScript> sockets;
    public List<Collider2D> colliders;
    public List<SpriteRenderer> endings;
    public Sprite greenSprite;
    public Sprite brownSprite;
    public int layer;
}
