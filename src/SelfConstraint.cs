/*
 * Stores one Vector2 constraint value set in the inspector.
 */
using UnityEngine;

public class SelfConstraint : MonoBehaviour
{
    public Vector2 constraint;
}
