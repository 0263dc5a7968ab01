/*
 * Each step advances every fence found by Init, then kills the dude it is touching.
 */
using UnityEngine;

public class ElectricFenceSystem
{
	DudeController dudeController;
	ElectricFence[] electricFences;

	public void Init(DudeController dudeController)
	{
		this.dudeController = dudeController;
		electricFences = Object.FindObjectsOfType<ElectricFence>();
	}

	public void Step(float deltaTime)
	{
		foreach (var electricFence in electricFences)
		{
			electricFence.Step(deltaTime);
			// Read only after this fence has stepped.
			if (electricFence.CollidingWithDude)
			{
				dudeController.KillDude(electricFence.Dude);
			}
		}
	}
}
