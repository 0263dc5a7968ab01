/*
 * Declares an empty MonoBehaviour subclass that adds no behaviour of its own.
 */
using UnityEngine;

public class DalMonoBehaviour : MonoBehaviour {
}
