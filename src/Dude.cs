/*
 * Holds a dude's parts, its own node in DudeController's list, and a killed flag.
 */
using UnityEngine;
using Pelnelin;
using System.Collections.Generic;

public class Dude : MonoBehaviour
{
	public LinkedListNode<Dude> node;
	public DudeView view;
	public DudeDetachablePart dudeDetachablePart;
	public DudePathFollower pathFollower;
	public bool killed;
}
