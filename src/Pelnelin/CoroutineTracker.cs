/*
 * Runs a coroutine on an owner MonoBehaviour through a wrapper that records whether it has ever
 * started and whether it is still running, and calls an optional callback when it ends on its own.
 * Start launches the wrapper, and Stop halts it early, running the callback only when asked.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Pelnelin
{
    public class CoroutineTracker
    {
        private Coroutine courotine;
        private Action onComplete;

        public MonoBehaviour owner;

        public CoroutineTracker(MonoBehaviour owner)
        {
            this.owner = owner;
        }

        public bool Executing { get; private set; }
        public bool CalledBefore { get; private set; }

        public void Start(IEnumerator routine, Action onComplete = null)
        {
            // StartCoroutine runs Track up to its first yield straight away, so Executing and
            // CalledBefore are already true when this returns.
            this.courotine = owner.StartCoroutine(Track(routine));
            this.onComplete = onComplete;
        }

        private IEnumerator Track(IEnumerator routine)
        {
            CalledBefore = true;
            Executing = true;
            yield return routine;
            Executing = false;
            if(onComplete != null)
            {
                onComplete();
            }
            courotine = null;
            onComplete = null;
        }

        /// <summary>
        /// Does nothing when no tracked routine is running, so complete has no effect then.
        /// </summary>
        public void Stop(bool complete = false)
        {
            if (courotine != null)
            {
                owner.StopCoroutine(courotine);
                Executing = false;
                courotine = null;
                if (complete)
                {
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }
                onComplete = null;
            }
        }
    }
}
