/*
 * Drags the rope's hook toward the finger in 0.25-unit steps, routing around Shape2D obstacles,
 * and tints hook and rope by rope state. HandleInput decides whether the finger holds the hook and
 * calls MoveRope. Each step either moves straight, follows a detour path from the shape it hits,
 * or stops the drag. Every accepted position goes through rope.ropeMover, and oldRopePos is reset
 * to the hook's position after each drag.
 */
using Pelnelin;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// main player script that responsible all player characteristic
/// </summary>
public class Player : MonoBehaviour
{
	[SerializeField]
	private Color ropeCanMoveColor, ropeCanMoveAndSendColor, ropeStoppedColor;

	[SerializeField]
	private SpriteRenderer hookSpriteRenderer;
	
	public Rope rope;

    public Transform hookTransform;

    private Vector2 oldRopePos;

    private bool moveRopeByInput;

    public LayerMask shapeMask;

    readonly List<Vector2> pathBuffer = new List<Vector2>();

    void Start()
    {
        oldRopePos = hookTransform.transform.position;
    }

    /// <summary>
    /// The hook is grabbed only when a press lands within 1 unit of it. While the finger stays down
    /// it stays grabbed however far the finger moves, and lifting the finger releases it.
    /// insideRadius reports whether it is held.
    /// </summary>
    public void HandleInput(PlayerController.PlayerInput input, out bool insideRadius)
    {
        if (input.fingerDown)
        {
            float dist = (input.fingerPos - (Vector2)hookTransform.position).magnitude;
            if (dist < 1)
            {
                moveRopeByInput = true;
            }
        }
        else
        {
            moveRopeByInput = false;
        }

        if (moveRopeByInput)
        {
            MoveRope(input.fingerPos);
        }

        insideRadius = moveRopeByInput;
    }

    public void SetupRope(Vector2 startPos, Vector2 endPos)
    {
        moveRopeByInput = false;
        rope.SetupRope(startPos, endPos);
        hookTransform.transform.position = endPos;
        oldRopePos = endPos;
    }

    /// <summary>
    /// Splits the move into 0.25-unit steps from oldRopePos and stops at the first step that fails;
    /// a 0.6 move becomes steps of 0.25, 0.25 and a final 0.1.
    /// </summary>
    public void MoveRope(Vector2 destination)
    {
        Vector2 pos = oldRopePos;
        Vector2 diff = destination - pos;
        float mag = diff.magnitude;
        diff.Normalize();

        Vector2 addition = diff * 0.25f;
        while (mag > 0)
        {
            if (mag > 0.25f)
            {
                mag -= 0.25f;
                destination = pos + addition;
                if (MoveRopeStep(pos, destination))
                {
                    pos = destination;
                }
                else
                {
                    break;
                }
            }
            else
            {
                addition = diff * mag;
                destination = pos + addition;
                MoveRopeStep(pos, destination);
                break;
            }

        }

        // Reads the hook's actual position, so after a blocked step the next drag starts where the
        // hook stopped rather than at destination.
        oldRopePos = hookTransform.transform.position;
    }

    private bool MoveRopeStep(Vector2 currentPos, Vector2 destination)
    {
        
        Vector2 direction = destination - currentPos;
        // A circle of radius 0.1 is swept so the rope keeps a margin from shapes; with no hit the
        // step is applied directly.
        RaycastHit2D raycastHit = Physics2D.CircleCast(currentPos, 0.1f, direction, direction.magnitude, shapeMask.value);

        if (raycastHit.collider == null)
        {
            return ApplyMovement(destination);
        }
        Shape2D shape2D = raycastHit.collider.GetComponent<Shape2D>();
        if (shape2D == null)
        {
            Debug.Log(raycastHit.collider.gameObject.name);
            return false;
        }

        // pathBuffer is reused between steps; the detour from GetInputPath is taken only if every
        // leg of it is clear.
        pathBuffer.Clear();
        shape2D.GetInputPath(currentPos, destination, pathBuffer);

        if (IsPathSafe(pathBuffer))
        {
            for (int i = 0; i < pathBuffer.Count; i++)
            {
                ApplyMovement(pathBuffer[i]);
            }
            return true;
        }
        return false;
    }

    private bool IsPathSafe(List<Vector2> path)
    {
        // Checks each consecutive pair with a thin raycast on shapeMask and draws red debug lines
        // for 5 seconds; a path with fewer than two points passes.
        for (int i = 0; i < path.Count - 1; i++)
        {
            Vector2 dir = path[i + 1] - path[i];
            Debug.DrawLine(path[i], path[i + 1], Color.red, 5);
            RaycastHit2D hit = Physics2D.Raycast(path[i], dir, dir.magnitude, shapeMask.value);
            if (hit.collider != null)
            {
                return false;
            }
        }

        return true;
    }

    private bool ApplyMovement(Vector2 newPos)
    {
        if (rope.ropeMover.MoveRope(newPos))
        {

            // Turns the hook so its up axis points from newPos toward the rope's last node, using
            // the signed angle from Vector2.up.
            Vector2 direction = rope.ropeData.LastNodePos - newPos;
            float angle = Vector2.SignedAngle(Vector2.up, direction);

            hookTransform.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            hookTransform.transform.position = newPos;
            return true;
        }
        return false;
    }

    public void SetRopeState(RopeStateMachine.RopeState ropeState)
    {

        switch (ropeState)
        {
            case RopeStateMachine.RopeState.CanMove:
                hookSpriteRenderer.color = ropeCanMoveColor.ChangeAlpha(0.75f);
                rope.lineRenderer.startColor = ropeCanMoveColor;
                rope.lineRenderer.endColor = ropeCanMoveColor;
                break;

            case RopeStateMachine.RopeState.CanMoveAndCanSend:
                hookSpriteRenderer.color = ropeCanMoveAndSendColor.ChangeAlpha(0.75f);
                rope.lineRenderer.startColor = ropeCanMoveAndSendColor;
                rope.lineRenderer.endColor = ropeCanMoveAndSendColor;
                break;

            // Any other state uses the stopped colour, and the hook always gets 0.75 alpha.
            default:
                hookSpriteRenderer.color = ropeStoppedColor.ChangeAlpha(0.75f);
                rope.lineRenderer.startColor = ropeStoppedColor;
                rope.lineRenderer.endColor = ropeStoppedColor;
                break;
        }
    }
}
