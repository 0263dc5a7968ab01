/*
 * Holds a serialized mission rectangle relative to the transform. WorldBounds moves only its
 * corner into world space and leaves the size unscaled, and a magenta gizmo draws it in the
 * editor.
 */
using UnityEngine;

public class MissionWall : MonoBehaviour
{
    [SerializeField]
    private Rect missionBounds;

    public Rect WorldBounds =>
        new Rect(transform.TransformPoint(missionBounds.position), missionBounds.size);

    public GameObject missionCompleteArrow;
    public GameObject playerBlock;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireCube(transform.TransformPoint(missionBounds.center), missionBounds.size);
    }
}
