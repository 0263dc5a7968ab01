using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Steps the shooters and their arrows. A dude hit by an arrow or touching a shooter is killed.
/// </summary>
public class ArrowShooterSystem
{
	const float ArrowLifeTime = 3f;

	DudeController dudeController;
	ArrowShooter[] arrowShooters;
	readonly List<Arrow> arrows = new List<Arrow>();

	public void Init(DudeController dudeController)
	{
		this.dudeController = dudeController;
		arrowShooters = Object.FindObjectsOfType<ArrowShooter>();
	}

	public void Step(float deltaTime)
	{
		foreach (var arrowShooter in arrowShooters)
		{
			arrowShooter.Step(deltaTime);
			if (arrowShooter.Shoot)
			{
				var arrow = ArrowPool.Instance.CreateArrow();
				arrow.Setup(arrowShooter.arrowPoint.position, arrowShooter.arrowPoint.up);
				arrow.lifeTime = ArrowLifeTime;
				arrows.Add(arrow);
			}

			if (arrowShooter.collidingWithDude)
			{
				dudeController.KillDude(arrowShooter.Dude);
				arrowShooter.collidingWithDude = false;
			}
		}

		for (int i = arrows.Count - 1; i >= 0; i--)
		{
			var arrow = arrows[i];
			arrow.Step(deltaTime);
			if (arrow.CollidingWithDude)
			{
				dudeController.KillDude(arrow.Dude);
			}

			// An arrow flies on through dudes; the ground or the end of its life takes it back.
			if (arrow.CollideWithGround || arrow.lifeTime <= 0)
			{
				ArrowPool.Instance.ReleaseArrow(arrow);
				arrows.RemoveAt(i);
			}
		}
	}
}
