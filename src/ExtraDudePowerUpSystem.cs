using UnityEngine;

/// <summary>
/// A triggered power-up sends its dudes one by one from where the triggering dude was, along the
/// rest of that dude's route.
/// </summary>
public class ExtraDudePowerUpSystem
{
	DudeController dudeController;
	DudePathFollowerSystem dudePathFollowerSystem;
	ExtraDudePowerUp[] powerUps;
	// Power-ups triggered before the last checkpoint reached.
	bool[] committed;

	public void Init(DudeController dudeController, DudePathFollowerSystem dudePathFollowerSystem)
	{
		this.dudeController = dudeController;
		this.dudePathFollowerSystem = dudePathFollowerSystem;
		powerUps = Object.FindObjectsOfType<ExtraDudePowerUp>();
		committed = new bool[powerUps.Length];
	}

	public void Step(float deltaTime)
	{
		foreach (var powerUp in powerUps)
		{
			if (powerUp.DudeCounter <= 0)
			{
				continue;
			}

			// The first dude leaves at once, the others every MinWaitTime.
			powerUp.timer -= deltaTime;
			if (powerUp.timer > 0)
			{
				continue;
			}
			powerUp.timer += DudePathFollower.MinWaitTime;

			var dude = dudeController.AddDude(powerUp.GetDudeType(), dudeController.dudes.Count);
			dude.transform.position = powerUp.FollowerPos;
			var follower = dude.pathFollower;
			follower.Setup(powerUp.FollowerTargetCheckPoint, powerUp.FollowerPath, powerUp.FollowerFinalPos,
				powerUp.FollowerSpeed);
			// currentIdx is the point the triggering dude was heading for.
			follower.currentIdx = powerUp.FollowerIdx;
			dude.view.SetModeSlide();
			dudePathFollowerSystem.Add(follower);
		}
	}

	public void CheckPointReached()
	{
		for (int i = 0; i < powerUps.Length; i++)
		{
			committed[i] = IsUsed(powerUps[i]);
		}
	}

	public void ResetToCheckpoint(CheckPoint checkPoint)
	{
		for (int i = 0; i < powerUps.Length; i++)
		{
			if (!committed[i])
			{
				ResetPowerUp(powerUps[i]);
			}
		}
	}

	public void Reset()
	{
		for (int i = 0; i < powerUps.Length; i++)
		{
			committed[i] = false;
			ResetPowerUp(powerUps[i]);
		}
	}

	static void ResetPowerUp(ExtraDudePowerUp powerUp)
	{
		powerUp.Reset();
		powerUp.timer = 0;
	}

	/// <summary>
	/// A triggered power-up has turned its trigger off.
	/// </summary>
	static bool IsUsed(ExtraDudePowerUp powerUp)
	{
		return !powerUp.GetComponent<BoxCollider2D>().enabled;
	}
}
