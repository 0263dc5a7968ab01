/*
 * Base component for a repeating animation. Each frame it advances a timer by scaled time, wraps
 * it every cycleDuration, and passes the normalized time and the curve value at that time to the
 * subclass's UpdateEffect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnelin
{
    public abstract class DalEffect : MonoBehaviour
    {
        public AnimationCurve animationCurve;
        public float cycleDuration = 1f;

        private IEnumerator Start()
        {
            float timer = 0f;

            while (this != null && this.enabled)
            {
                timer += Time.deltaTime;
                if (timer > cycleDuration)
                {
                    // Subtracting instead of resetting keeps the overshoot: with cycle 1, a timer
                    // of 0.98 plus 0.05 becomes 0.03.
                    timer -= cycleDuration;
                }
                float nt = timer / cycleDuration;
                UpdateEffect(nt, animationCurve.Evaluate(nt));

                yield return null;
            }
        }

        public abstract void UpdateEffect(float nt, float curveVal);
    }
}
