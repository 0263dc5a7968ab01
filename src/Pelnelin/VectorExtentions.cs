/*
 * Multiplies two vectors component by component, for Vector3 and for Vector2: for example, (2,3,4)
 * by (1,0,2) gives (2,0,8).
 */
using UnityEngine;

namespace Pelnelin
{
    public static class VectorExtentions
    {
        public static Vector3 ElementWiseMultip(this Vector3 vec, Vector3 other)
        {
            return new Vector3(vec.x * other.x, vec.y * other.y, vec.z * other.z);
        }
        public static Vector2 ElementWiseMultip(this Vector2 vec, Vector2 other)
        {
            return new Vector2(vec.x * other.x, vec.y * other.y);
        }
    }
}
