/*
 * Declares an empty component that adds no data or behaviour to a GameObject.
 */
using UnityEngine;

namespace Pelnelin
{
    public class DaImageAnimation : MonoBehaviour
    {
   
    }
}
