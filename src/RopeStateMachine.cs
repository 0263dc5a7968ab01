/*
 * Names the rope states and the actions that drive a DalStateMachine; LevelState defines the
 * transitions.
 */
using Pelnelin;
using UnityEngine;

public class RopeStateMachine:DalStateMachine<RopeStateMachine.RopeState,RopeStateMachine.RopeAction>
{
	public enum RopeState
	{
		CanMove,
		CanMoveAndCanSend,
		Temp,
		Stopped
	}
	public enum RopeAction
	{
		EmptyDudePathFollower,
		NonEmptyDudePathFollower,
		InsideCheckPoint,
		OutSideCheckPoint
	}
}
