/*
 * Declares an empty attribute class that carries no data.
 */
using UnityEngine;

public class ShowInInspector : System.Attribute {
}
