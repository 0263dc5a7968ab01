using UnityEngine;

/// <summary>
/// The countdown starts at Start, not at instantiation.
/// </summary>
public class DestroyLater : MonoBehaviour
{
    public float lifeTime; //lifetime in seconds
    private void Start()
    {
        //destroy the object after lifeTime seconds
        Destroy(gameObject, lifeTime);
    }
}
