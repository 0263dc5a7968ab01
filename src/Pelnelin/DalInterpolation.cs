using UnityEngine;

namespace Pelnelin
{
    /// <summary>
    /// Eases from one value to another; InterpolatePingPong takes t from 0 to 2, going there until
    /// 1 and back after it.
    /// </summary>
    public class DalInterpolation
    {
        private float from;
        private float to;
        private DalEasing.Function f;

        public DalInterpolation(float from, float to, DalEasing.Function f)
        {
            this.from = from;
            this.to = to;
            this.f = f;
        }

        public float Interpolate(float t)
        {
            return from + (to - from) * f(t);
        }

        public float InterpolatePingPong(float t)
        {
            // t = 2 maps to exactly 0, so the value ends back on from.
            return Interpolate(1f - Mathf.Abs(1f - t));
        }
    }

    public class DalInterpolationV2
    {
        private Vector2 from;
        private Vector2 to;
        private DalEasing.Function f;

        public DalInterpolationV2(Vector2 from, Vector2 to, DalEasing.Function f)
        {
            this.from = from;
            this.to = to;
            this.f = f;
        }

        public Vector2 Interpolate(float t)
        {
            return DalEasing.Interpolate(from, to, t, f);
        }

        public Vector2 InterpolatePingPong(float t)
        {
            return Interpolate(1f - Mathf.Abs(1f - t));
        }
    }
}
