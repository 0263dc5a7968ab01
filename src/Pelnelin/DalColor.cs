/*
 * Extension that returns a copy of a color with only its alpha replaced.
 */
using UnityEngine;

namespace Pelnelin
{
    public static class DalColor
    {
        public static Color ChangeAlpha(this Color src, float alpha)
        {
            Color result = src;
            result.a = alpha;
            return result;
        }
    }
}
