/*
 * Runs an electric line between node1 and node2: each Step raycasts along the segment on dudeMask
 * and redraws a jittered LineRenderer between the nodes. When periodic, Step flips between active
 * and inactive phases on a timer; while inactive the line is hidden and CollidingWithDude is
 * cleared. Other code reads CollidingWithDude and Dude after Step.
 */
using Pelnelin;
using UnityEngine;

/// <summary>
/// A fence Component that attached on stage
/// </summary>
public class ElectricFence : MonoBehaviour
{
	public Transform node1;
	public Transform node2;

    public LayerMask dudeMask;

	public LineRenderer lineRenderer;

    public bool periodic;
    private float timer;
    public Color electricColor;
    public Color periodicElectricColor;
    public float activePeriodDuration = 0.5f, inactivePeriodDuration = 0.5f;
    private bool active = true;

    public bool CollidingWithDude { get; private set; }
    public Dude Dude { get; private set; }
    public bool Active { get { return active; } }

    private void Awake()
    {
        if (periodic)
        {
            // Periodic fences start in the active phase, so the first switch comes after
            // activePeriodDuration.
            timer = activePeriodDuration;
            lineRenderer.startColor = periodicElectricColor;
            lineRenderer.endColor = periodicElectricColor;
        }
        else
        {
            lineRenderer.startColor = electricColor;
            lineRenderer.endColor = electricColor;
        }
    }

    public void Step(float deltaTime)
	{
        if(periodic)
        {
            timer -= Time.fixedDeltaTime;
            // Any overshoot carries into the next phase: a timer at -0.02 with
            // inactivePeriodDuration 0.5 leaves 0.48 of inactive time.
            if(timer < 0)
            {
                active = !active;

                if(active)
                {
                    timer += activePeriodDuration;
                }
                else
                {
                    timer += inactivePeriodDuration;
                }
            }
        }

        lineRenderer.enabled = active;

        if (active)
        {
            SendRay();
        }
        else
        {
            // Dude keeps the last hit; only CollidingWithDude says whether it is current.
            CollidingWithDude = false;
        }

        UpdateLineRenderer(node1.transform.position, node2.transform.position);
	}

	private void SendRay()
	{
		Vector2 node1Pos = node1.transform.position;
		Vector2 node2Pos = node2.transform.position;

		Vector2 edgeDirection = node2Pos - node1Pos;
		// Casts from node1 toward node2 for exactly the segment length, so only a dudeMask
		// collider crossing the line itself is reported, and only the first one along it.
		RaycastHit2D hit = Physics2D.Raycast (node1Pos, edgeDirection.normalized, edgeDirection.magnitude, dudeMask.value);
		CollidingWithDude = hit.collider != null;

        if(hit.collider != null)
        {
            Dude = hit.collider.gameObject.GetComponent<Dude>();
        }
	}

	private void UpdateLineRenderer(Vector2 startPos, Vector2 endPos)
	{
		// Rotating the segment direction by 90 degrees gives the unit perpendicular along which
		// the interior points are jittered.
		Vector2 direction = (Quaternion.Euler(0, 0, 90) * (startPos - endPos)).normalized;


		// There is about one point per 0.25 units, with at least the two ends. A 3-unit fence gets
		// 12 points, 10 of them interior and offset by up to 0.1 either side.
		int count = (int)(Vector2.Distance(startPos, endPos) / 0.25f);
		count = Mathf.Max(2, count);

		lineRenderer.positionCount = count;
		lineRenderer.SetPosition (0, startPos);
		lineRenderer.SetPosition (count - 1, endPos);

		for (int i = 1; i < count - 1; i++) 
		{
			float time = (float)i / (count - 1);
			Vector2 position = Vector2.Lerp (startPos, endPos, time);
			position += direction * Random.Range (-0.1f, 0.1f);
			lineRenderer.SetPosition (i, position);
		}
	}

	public Vector2 GetClosestPoint(Vector2 pos)
	{
		return DalMath.GetClosestPointOnLineSegment(pos, node1.position, node2.position);
	}

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(node2.transform.position, node1.transform.position);
    }

}
