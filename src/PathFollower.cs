/*
 * Moves its own transform along wayPoints at speed, once, back and forth, or round in a loop.
 * Awake converts the way points from local to world space once and places the object on the first.
 * After that, each Step spends speed times deltaTime of distance across as many way points as it
 * reaches, with GetNextIdx choosing the next index and flipping dir for Patrol. Reset repeats the
 * setup without converting again.
 */
using UnityEngine;

public class PathFollower : MonoBehaviour
{
    public enum MovementType { OneTime, Patrol, Loop }

    public Vector2[] wayPoints;
    public int currentIdx;
    public MovementType movementType;

    public bool reverse;

    public float speed;

    [System.NonSerialized]
    public bool completed;
    [System.NonSerialized]
    public bool local = true;
    [System.NonSerialized]
    public int dir = 1;

    private void Awake()
    {
        Setup();
    }

    private void Setup()
    {
        currentIdx = 0;
        completed = false;

        if (reverse)
        {
            dir = -1;
        }
        else
        {
            dir = 1;
        }

        if (local)
        {
            local = false;

            for (int i = 0; i < wayPoints.Length; i++)
            {
                wayPoints[i] = transform.TransformPoint(wayPoints[i]);
            }
        }

        // With an empty list the follower is completed at once and Step does nothing.
        if (wayPoints != null && wayPoints.Length > 0)
        {
            transform.position = wayPoints[currentIdx];
        }
        else
        {
            completed = true;
        }
    }

    public void Reset()
    {
        Setup();
    }

	public void Step(float deltaTime)
	{
		if (completed)
		{
			return;
		}
			
		Vector2 currentPos = transform.position;

		// Distance left over after reaching a way point carries on toward the next. Speed 10 and
		// deltaTime 0.1 give 1 unit, so with the next point 0.4 away the object passes it and
		// moves 0.6 toward the one after.
		float remainingDistance = speed * deltaTime;
		int idleHops = 0;

		while (remainingDistance > 0)
		{
			int targetIdx = GetNextIdx (currentIdx);
			// Loop and Patrol normally fold the index back inside; landing here ends the path and
			// snaps to the end point reached.
			if (targetIdx >= wayPoints.Length || targetIdx < 0) 
			{
				completed = true;
                transform.position = wayPoints[currentIdx];
                return;
			}

			Vector2 targetPos = wayPoints [targetIdx];
			float distanceToTarget = (currentPos - targetPos).magnitude;
			if (remainingDistance < distanceToTarget)
			{
				currentPos = currentPos + (targetPos - currentPos).normalized * remainingDistance;
				break;
			}
			else 
			{
				remainingDistance -= distanceToTarget;
				currentPos = targetPos;
				currentIdx = targetIdx;
				// A whole round of way points at one spot covers no distance: stop there.
				idleHops = distanceToTarget > 0 ? 0 : idleHops + 1;
				if (idleHops > 2 * wayPoints.Length)
				{
					break;
				}
			}
		}
		transform.position = currentPos;
	}

    /// <summary>
    /// Loop wraps past either end. Patrol bounces back to the second-to-last or second index and
    /// reverses dir, so with 4 points index 3 is followed by 2. OneTime returns the out-of-range
    /// index, which Step treats as the end.
    /// </summary>
    public int GetNextIdx(int idx)
    {
        idx += dir;

        if (movementType == MovementType.Loop)
        {
            if (idx >= wayPoints.Length)
            {
                idx = 0;
            }
            else if (idx < 0)
            {
                idx = wayPoints.Length - 1;
            }
        }
        else if (movementType == MovementType.Patrol)
        {
            if (idx >= wayPoints.Length)
            {
                idx = wayPoints.Length - 2;
                dir *= -1;
            }
            else if (idx < 0)
            {
                idx = 1;
                dir *= -1;
            }
        }

        return idx;
    }

    private void OnDrawGizmos()
    {
        // Gizmos are drawn only outside play mode, while wayPoints are still local and need
        // TransformPoint; the current index gets a red circle.
        if (wayPoints == null || wayPoints.Length < 2 || Application.isPlaying)
            return;

        for (int i = 0; i < wayPoints.Length - 1; i++)
        {
            Vector2 posA = transform.TransformPoint(wayPoints[i]);
            Vector2 posB = transform.TransformPoint(wayPoints[i + 1]);

            if (i == currentIdx)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(posA, 0.3f);
            }
            if(i + 1 == currentIdx)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(posB, 0.3f);
            }

            Gizmos.color = Color.blue;
            Gizmos.DrawLine(posA, posB);
        }

        if (movementType == MovementType.Loop)
        {
            Vector2 posA = transform.TransformPoint(wayPoints[wayPoints.Length - 1]);
            Vector2 posB = transform.TransformPoint(wayPoints[0]);

            Gizmos.color = Color.blue;
            Gizmos.DrawLine(posA, posB);
        }
    }
}
