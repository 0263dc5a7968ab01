/*
 * Fires a ray of length Range from laserStartPoint along the object's up axis on each Step. It
 * draws the two-point beam to the hit point or to full range and moves the particle system to the
 * beam's end.
 */
using UnityEngine;

public class Laser : MonoBehaviour {

    public ParticleSystem parSystem;
    public LineRenderer lineRenderer;
    const float Range = 50;

    public LayerMask mask;

    public Transform laserStartPoint;

    public bool CollidingWithDude { get; private set; }
    public Dude Dude { get; private set; }

    public void Step(float deltaTime)
    {
        RaycastHit2D raycastHit = Physics2D.Raycast(laserStartPoint.position, transform.up, Range, mask.value);
        CollidingWithDude = false;
        if (raycastHit.collider != null)
        {
            // The mask may include other layers; those stop the beam but leave CollidingWithDude
            // false, while Dude keeps its last value.
            if (raycastHit.collider.gameObject.layer == LayerMask.NameToLayer("Dude"))
            {
                CollidingWithDude = true;
                Dude = raycastHit.collider.gameObject.GetComponent<Dude>();
            }
            lineRenderer.SetPosition(0, laserStartPoint.position);
            lineRenderer.SetPosition(1, raycastHit.point);
            parSystem.transform.position = raycastHit.point;
        }
        else
        {
            Vector2 targetPos = (Vector2)laserStartPoint.position + (Vector2)transform.up * Range;
            lineRenderer.SetPosition(0, laserStartPoint.position);
            lineRenderer.SetPosition(1, targetPos);
            parSystem.transform.position = targetPos;

        }
    }
}
