/*
 * Collects every Rotator once in Init; each Step then advances each one by deltaTime.
 */
using UnityEngine;

public class RotatorSystem
{
	Rotator[] rotators;

	public void Init()
	{
		rotators = Object.FindObjectsOfType<Rotator>();
	}

	public void Step(float deltaTime)
	{
		foreach (var rotator in rotators)
		{
			rotator.Step(deltaTime);
		}
	}
}
