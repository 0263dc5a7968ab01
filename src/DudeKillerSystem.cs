using UnityEngine;

/// <summary>
/// Kills the dudes that entered a killer zone since the last step.
/// </summary>
public class DudeKillerSystem
{
	DudeController dudeController;
	DudeKiller[] dudeKillers;

	public void Init(DudeController dudeController)
	{
		this.dudeController = dudeController;
		dudeKillers = Object.FindObjectsOfType<DudeKiller>();
	}

	public void Step(float deltaTime)
	{
		foreach (var dudeKiller in dudeKillers)
		{
			// Entries that are not dudes are null, which KillDude ignores.
			while (dudeKiller.killedDudes.Count > 0)
			{
				dudeController.KillDude(dudeKiller.killedDudes.Pop());
			}
		}
	}
}
