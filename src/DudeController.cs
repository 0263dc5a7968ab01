/*
 * Owns the linked list of live dudes. It spawns them from a prefab under a container and, on
 * death, removes, detaches and destroys them. Each dude stores its own list node, so removal needs
 * no search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DudeController : MonoBehaviour
{
	[SerializeField]
	GameObject dudePrefab;
	public Transform dudeContainer;

	[NonSerialized]
	public readonly LinkedList<Dude> dudes = new LinkedList<Dude>();

	public void ResetAndCreateDudes(int nDudes, CheckPoint checkPoint)
	{
		// Previous dudes are destroyed before the list is cleared.
		foreach (var dude in dudes)
		{
			Destroy(dude.gameObject);
		}
		dudes.Clear();

		for (int i = 0; i < nDudes; ++i)
		{
			GameObject go = Instantiate(dudePrefab, dudeContainer);
			var dude = go.GetComponent<Dude>();
			dude.view.Setup(DudeTypeList.RandomType(), i);
			dude.name = "Dude " + dudes.Count;
			dude.node = dudes.AddLast(dude);
		}

		// The counter runs from the last index down, so the first-created dude gets the highest
		// slot and stands farthest left of the anchor. arrivedDudeNumber is incremented but never
		// reset here.
		int counter = dudes.Count - 1;
		foreach (var dude in dudes)
		{
			dude.view.SetModeWait();
			dude.transform.position = checkPoint.GetDudePos(counter--, dudes.Count);
			checkPoint.arrivedDudeNumber++;
		}
	}

	public Dude AddDude(DudeType dudeType, int sortingOrder)
	{
		GameObject go = Instantiate(dudePrefab,dudeContainer);
		var dude = go.GetComponent<Dude>();
		dude.view.Setup(dudeType, sortingOrder);
		dude.name = "Dude " + dudes.Count;
		dude.node = dudes.AddLast(dude);
		return dude;
	}

	public void KillDude(Dude dude)
	{
		// The killed flag turns repeat kills into no-ops, so the node is never removed twice.
		if (dude == null || dude.killed)
		{
			return;
		}
		dude.killed = true;
		dudes.Remove(dude.node);
		dude.dudeDetachablePart.KillAndDetach(dude.view.DudeType);
		Destroy(dude.gameObject);
	}
}
