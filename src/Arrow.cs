/*
 * Flies an arrow in a straight line, advanced by outside Step calls rather than Unity's own
 * update. Setup clears the hit flags, hides the dust and aims the arrow. Each Step casts a ray one
 * step's travel long. On a Dude-layer hit the arrow keeps moving and records that Dude; on
 * anything else it stops at the hit point. Either hit shows the dust.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    private const float Speed = 30f;
    public LayerMask mask;
    public Vector2 dir;


    public bool CollideWithGround { get; private set; }

    public bool CollidingWithDude { get; private set; }

    public bool killedPlayer;

    public Dude Dude { get; private set; }

    public float lifeTime;

    public GameObject dustParticle;

    public Transform arrowSpriteTransform;

    public void Step(float deltaTime)
    {
        lifeTime -= deltaTime;
        var pos = (Vector2) transform.position;

        var hit = Physics2D.Raycast(pos, dir, Speed * deltaTime, mask);
        if (hit.collider != null)
        {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Dude"))
            {
                CollidingWithDude = true;
                this.Dude = hit.collider.gameObject.GetComponent<Dude>();
                transform.position = pos + dir * Speed * deltaTime;
            }
            else
            {
                CollideWithGround = true;
                transform.position = hit.point;
            }

            dustParticle.SetActive(true);
        }
        else
        {
            transform.position = pos + dir * Speed * deltaTime;
        }
    }

    public void Setup(Vector2 pos, Vector2 dir)
    {
        CollideWithGround = false;
        CollidingWithDude = false;
        dustParticle.SetActive(false);
        transform.position = pos;
        // The angle is measured from up to dir, so a dir of (1,0) gives -90 degrees and the
        // sprite's up axis points along the travel.
        transform.rotation = Quaternion.Euler(0f,0f,Vector2.SignedAngle(Vector2.up,dir));
        this.dir = dir;
    }
}
