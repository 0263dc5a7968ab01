using UnityEngine;

namespace Pelnelin
{
    /// <summary>
    /// Easing functions map normalized time t in [0, 1] to progress, 0 at t = 0 and 1 at t = 1.
    /// </summary>
    public static class DalEasing
    {
        public delegate float Function(float t);

        public enum Ease
        {
            SmoothStart2, SmoothStop2, SmoothStart2Stop2
        }

        public static float SmoothStart2(float t)
        {
            return t * t;
        }

        public static float SmoothStop2(float t)
        {
            float r = 1f - t;
            return 1f - r * r;
        }

        /// <summary>
        /// Starts like SmoothStart2 and ends like SmoothStop2, blended by t itself.
        /// </summary>
        public static float SmoothStart2Stop2(float t)
        {
            return SmoothStart2(t) * (1f - t) + SmoothStop2(t) * t;
        }

        public static Function GetEasingFunction(Ease ease)
        {
            switch (ease)
            {
                case Ease.SmoothStop2:
                    return SmoothStop2;
                case Ease.SmoothStart2Stop2:
                    return SmoothStart2Stop2;
                default:
                    return SmoothStart2;
            }
        }

        /// <summary>
        /// Unclamped: t outside [0, 1] goes past a or b.
        /// </summary>
        public static Vector2 Interpolate(Vector2 a, Vector2 b, float t, Function f)
        {
            return a + (b - a) * f(t);
        }

        public static Vector3 Interpolate(Vector3 a, Vector3 b, float t, Function f)
        {
            return a + (b - a) * f(t);
        }
    }
}
