/*
 * setAngle takes a world angle in radians, makes it relative to this object's z rotation and sets
 * the left tangent of spline point 1 to length 5 along it.
 */
using UnityEngine;
using UnityEngine.U2D;

public class RootFilamentScript : MonoBehaviour
{
    public SpriteShapeController thisRoot;
    public SpriteShape green, brown;

    public void setAngle(float angle)
    {
        angle -= transform.rotation.eulerAngles.z * Mathf.PI / 180;
        Vector3 tangent = new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle), 0) * 5;
        thisRoot.spline.SetLeftTangent(1, tangent);
    }
}
