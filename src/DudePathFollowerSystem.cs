using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the dudes that are on their way to a checkpoint. A follower's currentIdx is the index of
/// the point it is heading for; finalPos comes after the way points.
/// </summary>
public class DudePathFollowerSystem
{
	readonly List<DudePathFollower> followers = new List<DudePathFollower>();

	public void Reset()
	{
		followers.Clear();
	}

	public void Add(DudePathFollower follower)
	{
		followers.Add(follower);
	}

	/// <summary>
	/// True when no living dude is still on its way.
	/// </summary>
	public bool AllFollowersCompleted()
	{
		foreach (var follower in followers)
		{
			if (!follower.dude.killed)
			{
				return false;
			}
		}
		return true;
	}

	public void Step(float deltaTime)
	{
		// Killed dudes drop out before they move.
		followers.RemoveAll(f => f.dude.killed);

		for (int i = 0; i < followers.Count; i++)
		{
			Move(followers[i], deltaTime);
		}
		followers.RemoveAll(f => f.completed);
	}

	static void Move(DudePathFollower follower, float deltaTime)
	{
		Vector2 currentPos = follower.transform.position;
		float remainingDistance = follower.speed * deltaTime;

		// Spend the whole step distance, passing as many points as it covers.
		while (remainingDistance > 0)
		{
			Vector2 targetPos = follower.GetWayPointPos(follower.currentIdx);
			float distanceToTarget = (targetPos - currentPos).magnitude;
			if (remainingDistance < distanceToTarget)
			{
				currentPos += (targetPos - currentPos) / distanceToTarget * remainingDistance;
				break;
			}

			remainingDistance -= distanceToTarget;
			currentPos = targetPos;
			follower.currentIdx++;
			if (follower.currentIdx >= follower.NumberOfWayPoints)
			{
				follower.completed = true;
				break;
			}
		}
		follower.transform.position = currentPos;

		if (follower.completed)
		{
			// The arrival counts at its checkpoint, which plays its enter effect.
			follower.targetCheckPoint.arrivedDudeNumber++;
			follower.targetCheckPoint.StartScaleEffect(true);
			follower.dude.view.SetModeWait();
		}
	}
}
