/*
 * Abstract component that holds an inspector-assignable array of ScriptableObject assets of type
 * T.
 */
using UnityEngine;

public abstract class DalScriptableEnumList<T> : MonoBehaviour where T : ScriptableObject {
    public T[] values;
}
