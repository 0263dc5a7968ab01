/*
 * Turns the object about its z axis from startRotZ to endRotZ by the inherited curve value, and
 * Mathf.Lerp clamps that value to the range 0 to 1.
 */
using UnityEngine;

namespace Pelnelin
{
    public class DalRotationEffect: DalEffect
    {
        public float startRotZ;

        public float endRotZ = 360f;

        public override void UpdateEffect(float nt, float curveVal)
        {
            transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Lerp(startRotZ, endRotZ, curveVal));
        }
    }
}
