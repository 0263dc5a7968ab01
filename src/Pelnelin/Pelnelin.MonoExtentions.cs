/*
 * Adds GetRectTransform to MonoBehaviour; the cast throws unless the transform is a RectTransform.
 */
using UnityEngine;

namespace Pelnelin
{
    public static class MonoExtentions
    {
        public static RectTransform GetRectTransform(this MonoBehaviour m)
        {
            return (RectTransform)m.transform;
        }
    }
}
