/*
 * Copies the PathFollower's way points into the LineRenderer once in Start. It uses world space
 * because PathFollower.Awake has converted them by then, and it closes the line for Loop movement.
 */
using UnityEngine;

/// <summary>
/// Draws static path with Line Renderer
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class PathRenderer : MonoBehaviour
{
	private PathFollower pathFollower;

	// Use this for initialization
	void Start ()
	{
		pathFollower = GetComponent<PathFollower> ();

		LineRenderer renderer = GetComponent<LineRenderer> ();
        renderer.useWorldSpace = true;

		renderer.positionCount = pathFollower.wayPoints.Length;
		
		for (int i = 0; i < pathFollower.wayPoints.Length; i++) 
		{
			renderer.SetPosition (i, pathFollower.wayPoints[i]);
		}

		renderer.loop = pathFollower.movementType == PathFollower.MovementType.Loop;

	}
}
