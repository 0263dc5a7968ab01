using UnityEngine;

/// <summary>
/// Turns about z at speed degrees a second, counter-clockwise when positive; RotatorSystem steps it.
/// </summary>
public class Rotator : MonoBehaviour
{
	public float speed;

	public void Step(float deltaTime)
	{
		transform.localRotation = transform.localRotation * Quaternion.Euler(0, 0, speed * deltaTime);
	}
}
