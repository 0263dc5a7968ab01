/*
 * Advances every PathFollower found by Init once per Step; Init must run before Step.
 */
using UnityEngine;

public class PathFollowerSystem
{
	PathFollower[] pathFollowers;

	public void Init()
	{
		pathFollowers = Object.FindObjectsOfType<PathFollower>();
	}

	public void Step(float deltaTime)
	{
		foreach (var pathFollower in pathFollowers)
		{
			pathFollower.Step(deltaTime);
		}
	}
}
