/*
 * Static coroutine builders for frame-driven animation loops, per-frame update loops, delayed
 * calls and waits counted in physics steps. Each returns an IEnumerator that the caller runs with
 * StartCoroutine or yields from another coroutine. The loops pass the callback a normalized time
 * and stop as soon as it returns false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnelin
{
    public static class DalCoroutines
    {
        public delegate bool AnimationLoopRepeat(float normalizedTime, int loopCounter);
        public static IEnumerator PlayAnimationLoopRepeat(float duration, AnimationLoopRepeat loop)
        {
            float timer = 0f;
            int counter = 0;
            while (true)
            {
                while (timer < duration)
                {
                    if (!loop(timer / duration, counter))
                    {
                        yield break;
                    }
                    yield return null;
                    // Unscaled time keeps the loop advancing while Time.timeScale is 0.
                    timer += Time.unscaledDeltaTime;
                }
                // Carries the overshoot into the next cycle: with duration 1 and timer 1.02, the
                // next cycle starts at 0.02 with counter 1.
                timer -= duration;
                counter++;
            }
        }

        public delegate bool AnimationLoop(float normalizedTime);
        public static IEnumerator PlayAnimationLoop(float duration, AnimationLoop loop)
        {
            float timer = 0f;
            while (true)
            {
                if(!loop(timer / duration))
                {
                    yield break;
                }
                yield return null;
                timer += Time.unscaledDeltaTime;
                if (timer > duration)
                {
                    // Forces a final call at exactly 1 so the end state is reached, and its return
                    // value is ignored. With duration 0.2 and 0.07 s frames, loop gets 0, 0.35,
                    // 0.7, then 1.
                    loop(1f);
                    yield break;
                }
            }
        }

        public delegate bool Loop();
        public static IEnumerator PlayUpdateLoop(MonoBehaviour owner, Loop loop)
        {
            // Unity's null check on owner also ends the loop once the owner is destroyed.
            while (owner != null && owner.enabled)
            {
                if (!loop())
                {
                    yield break;
                }
                yield return null;
            }
        }

        public static IEnumerator CallDelayedRealTime(float delayRealTime, System.Action func)
        {
            yield return new WaitForSecondsRealtime(delayRealTime);
            func();
        }

        public static IEnumerator CallDelayed(float delay, System.Action func)
        {
            yield return new WaitForSeconds(delay);
            func();
        }

        public static IEnumerator CallDelayedNextFixed(System.Action func)
        {
            yield return new WaitForFixedUpdate();
            func();
        }

        public static IEnumerator WaitFixed(float duration)
        {
            WaitForFixedUpdate wait = new WaitForFixedUpdate();
            float timer = 0;
            while (timer < duration)
            {
                yield return wait;
                // Counts simulated time rather than wall time: duration 0.05 with fixedDeltaTime
                // 0.02 waits three physics steps.
                timer += Time.fixedDeltaTime;
            }
        }
    }
}
