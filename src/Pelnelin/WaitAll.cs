/*
 * Yield instruction that ends once every coroutine added to it has finished. Each Add runs the
 * routine on the owner inside Track, which counts it while it runs. With nothing added, the wait
 * ends at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnelin
{
    //A helper class to track when some coroutines finished
    public class WaitAll : CustomYieldInstruction
    {
        int counter;

        MonoBehaviour owner;

        public WaitAll(MonoBehaviour owner)
        {
            this.owner = owner;
        }

        //pass a routine to track
        public WaitAll Add(IEnumerator routine)
        {
            owner.StartCoroutine(Track (routine));
            return this;
        }

        IEnumerator Track(IEnumerator routine)
        {
            // Counted before the first yield, which StartCoroutine runs straight away, so the
            // count has already risen by the time Add returns.
            counter++;
            yield return routine;
            counter--;
        }

        public override bool keepWaiting
        {
            get
            {
                return counter != 0;
            }
        }
    }
}
