/*
 * Holds a Dude's route as wayPoints followed by a separate finalPos, plus the progress fields
 * currentIdx, speed and completed that other code advances. Setup resets them and must run before
 * the way point accessors.
 */
using UnityEngine;

public class DudePathFollower : MonoBehaviour 
{
	public const float MinWaitTime = 0.06f;
	public const float DefSpeed = 10.0f;

	[System.NonSerialized]
	public Vector2[] wayPoints;

	[System.NonSerialized]
	public Vector2 finalPos;

	[System.NonSerialized]
	public int currentIdx;

	[System.NonSerialized]
	public float speed;

	[System.NonSerialized]
	public bool completed;

	[System.NonSerialized]
	public Dude dude;

	[System.NonSerialized]
	public CheckPoint targetCheckPoint;

	private void Awake()
	{
		dude = GetComponent<Dude> ();
	}

	public int NumberOfWayPoints
	{
		get 
		{ 
			// finalPos counts as one extra index: two wayPoints give 3, and GetWayPointPos(2)
			// returns finalPos.
			return wayPoints.Length + 1;
		}
	}

	public Vector2 GetWayPointPos(int idx)
	{
		if (idx < wayPoints.Length) 
		{
			return wayPoints [idx];
		} 
		else 
		{
			return finalPos;
		}
	}

	public void Setup(CheckPoint targetCheckpoint, Vector2[] wayPoints, Vector2 finalPos, float speed)
	{
		this.wayPoints = wayPoints;
		this.speed = speed;
		this.finalPos = finalPos;

		completed = false;
		currentIdx = 0;
		targetCheckPoint = targetCheckpoint;
	}

}
