using UnityEngine;

namespace Pelnelin
{
    public static class DalMath
    {
        /// <summary>
        /// The point of segment a-b nearest to p; a when the segment has no length.
        /// </summary>
        public static Vector2 GetClosestPointOnLineSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float lengthSqr = ab.sqrMagnitude;
            if (lengthSqr == 0f)
            {
                return a;
            }
            float t = Mathf.Clamp01(Vector2.Dot(p - a, ab) / lengthSqr);
            return a + ab * t;
        }
    }
}
