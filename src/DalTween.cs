/*
 * Scales a transform uniformly from startVal to midValue, then to endValue, with each half taking
 * half of duration through DalCoroutines.PlayAnimationLoop, then calls onComplete.
 */
using System;
using System.Collections;
using UnityEngine;
using Pelnelin;

public static class DalTween {

    public static IEnumerator Scale(Transform transform, float duration, float startVal, float midValue, float endValue, Action onComplete = null, DalEasing.Function easingFunc = null) {
        // Without an easing function both halves use DalEasing.SmoothStart2, and LerpUnclamped
        // lets an easing result outside 0 to 1 overshoot the given values.
        if(easingFunc == null)
            easingFunc = DalEasing.SmoothStart2;
        yield return DalCoroutines.PlayAnimationLoop(duration / 2, (float nTime) => {

            float value = Mathf.LerpUnclamped(startVal, midValue,easingFunc(nTime));

            transform.localScale = Vector3.one * value;
            return true;
        });
        yield return DalCoroutines.PlayAnimationLoop(duration / 2, (float nTime) => {

            float value = Mathf.LerpUnclamped(midValue, endValue, easingFunc(nTime));

            transform.localScale = Vector3.one * value;
            return true;
        });

        if (onComplete != null)
            onComplete();
    }
}
