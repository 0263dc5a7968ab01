/*
 * Each frame redraws the path still ahead: way points from the last back to just after currentIdx,
 * ending at this object's position. With 5 way points and currentIdx 2 it draws points 4 and 3,
 * then the transform. The callback returns true while the follower is not completed.
 */
using Pelnelin;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class PathRendererDynamic : MonoBehaviour
{
	public PathFollower pathFollower;

	// Use this for initialization
	IEnumerator Start ()
	{
        gameObject.SetActive(true);

		LineRenderer lineRenderer = GetComponent<LineRenderer> ();
		int length = pathFollower.wayPoints.Length;

		yield return DalCoroutines.PlayUpdateLoop (this, delegate {
			int count = length - pathFollower.currentIdx;
			lineRenderer.positionCount = count;
			int step = length - 1;
			for (int i = 0; i < count - 1; i++) 
			{
				lineRenderer.SetPosition (i, pathFollower.wayPoints[step--]);
			}
			lineRenderer.SetPosition (count - 1, transform.position);

			return !pathFollower.completed;
		});
	}
}
