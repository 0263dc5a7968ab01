/*
 * Pushes the Dude component of each collider entering its trigger onto killedDudes, for other code
 * to pop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DudeKiller : MonoBehaviour 
{
	public Stack<Dude> killedDudes = new Stack<Dude>();

	void OnTriggerEnter2D(Collider2D other)
	{
		killedDudes.Push(other.GetComponent<Dude>());
	}
}
