// Stand-in for the Unity engine: its 2D SpriteShape package, a shape and the left tangents of a spline.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteShape : Object
    {
    }

    public class Spline
    {
        internal Dictionary<int, Vector3> leftTangents = new Dictionary<int, Vector3>();

        public void SetLeftTangent(int index, Vector3 tangent) => leftTangents[index] = tangent;

        public Vector3 GetLeftTangent(int index) => leftTangents.GetValueOrDefault(index);
    }

    public class SpriteShapeController : Component
    {
        public SpriteShape spriteShape;
        public Spline spline = new Spline();

        internal override Component Copy()
        {
            var copy = (SpriteShapeController)base.Copy();
            copy.spline = new Spline { leftTangents = new Dictionary<int, Vector3>(spline.leftTangents) };
            return copy;
        }
    }
}
