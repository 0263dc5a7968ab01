/*
 * Steps each laser found by Init and kills the dude it reports colliding with; Init must run
 * before Step.
 */
using UnityEngine;

public class LaserSystem
{
	DudeController dudeController;
	Laser[] lasers;

	public void Init(DudeController dudeController)
	{
		this.dudeController = dudeController;
		lasers = Object.FindObjectsOfType<Laser>();
	}

	public void Step(float deltaTime)
	{
		foreach (var laser in lasers)
		{
			laser.Step(deltaTime);
			if (laser.CollidingWithDude)
			{
				dudeController.KillDude(laser.Dude);
			}
		}
	}
}
