using System;
using UnityEngine;

/// <summary>
/// Sends the dudes waiting at the current checkpoint down the rope to the target checkpoint, one
/// every DudePathFollower.MinWaitTime while the finger is held. A dude waits at the current
/// checkpoint when it is not on its way and its last target is the current checkpoint, or it has
/// had none yet (it was made at the checkpoint the run started from).
/// </summary>
public class DudeSendingSystem
{
	DudeController dudeController;
	DudePathFollowerSystem dudePathFollowerSystem;
	CheckPointSystem checkPointSystem;
	Player player;

	/// <summary>
	/// True from the first dude sent until SendingComplete; letting go only pauses a send.
	/// </summary>
	public bool sending;
	public event Action SendingComplete;

	float timer;
	CheckPoint slotCheckPoint;
	int slotIdx;
	int slotCount;

	public void Init(DudeController dudeController, DudePathFollowerSystem dudePathFollowerSystem,
		CheckPointSystem checkPointSystem, Player player)
	{
		this.dudeController = dudeController;
		this.dudePathFollowerSystem = dudePathFollowerSystem;
		this.checkPointSystem = checkPointSystem;
		this.player = player;
	}

	public void Reset()
	{
		sending = false;
		timer = 0;
		slotCheckPoint = null;
	}

	public void Step(float deltaTime, bool send, RopeStateMachine.RopeState state)
	{
		timer -= deltaTime;
		// The first dude on the rope moves the state from CanMoveAndCanSend to Stopped, so a send
		// under way goes on while Stopped.
		bool canSend = state == RopeStateMachine.RopeState.CanMoveAndCanSend ||
			(sending && state == RopeStateMachine.RopeState.Stopped);
		if (send && canSend && timer <= 0)
		{
			var dude = GetNextWaitingDude();
			if (dude != null)
			{
				SendDude(dude);
				timer = DudePathFollower.MinWaitTime;
			}
		}

		if (sending && GetNextWaitingDude() == null && dudePathFollowerSystem.AllFollowersCompleted())
		{
			sending = false;
			if (SendingComplete != null)
			{
				SendingComplete();
			}
		}
	}

	bool IsWaiting(Dude dude)
	{
		var follower = dude.pathFollower;
		bool onTheWay = follower.wayPoints != null && !follower.completed;
		return !onTheWay && (follower.targetCheckPoint == null ||
			follower.targetCheckPoint == checkPointSystem.currentCheckPoint);
	}

	/// <summary>
	/// From the list's end: the last dude sits at the anchor, so it leaves first.
	/// </summary>
	Dude GetNextWaitingDude()
	{
		for (var node = dudeController.dudes.Last; node != null; node = node.Previous)
		{
			if (IsWaiting(node.Value))
			{
				return node.Value;
			}
		}
		return null;
	}

	int CountWaitingDudes()
	{
		int count = 0;
		foreach (var dude in dudeController.dudes)
		{
			if (IsWaiting(dude))
			{
				count++;
			}
		}
		return count;
	}

	void SendDude(Dude dude)
	{
		var target = checkPointSystem.targetCheckPoint;
		if (!sending || slotCheckPoint != target)
		{
			// Arrivals line up behind the dudes already at the target, spaced for all that may come.
			slotCheckPoint = target;
			slotIdx = target.arrivedDudeNumber;
			slotCount = target.arrivedDudeNumber + CountWaitingDudes();
		}
		sending = true;

		// Along the rope: its anchor, each wrapped corner, then the hook.
		var nodes = player.rope.ropeData.nodes;
		var wayPoints = new Vector2[nodes.Count + 1];
		nodes.CopyTo(wayPoints);
		wayPoints[nodes.Count] = player.hookTransform.position;

		dude.pathFollower.Setup(target, wayPoints, target.GetDudePos(slotIdx++, slotCount), DudePathFollower.DefSpeed);
		dude.view.SetModeSlide();
		checkPointSystem.currentCheckPoint.StartScaleEffect(false);
		dudePathFollowerSystem.Add(dude.pathFollower);
	}
}
