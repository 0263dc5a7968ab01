/*
 * Counts down a repeating timer that raises Shoot for the one Step in which it runs out, and
 * records the Dude from the last trigger entry.
 */
using UnityEngine;


public class ArrowShooter : MonoBehaviour 
{
	public Dude Dude { get; private set; }
	public Transform arrowPoint;
	public Transform spriteTransform;
	[System.NonSerialized]
	public bool collidingWithDude;
	float timer;
	public float shootPeriod = 1;
	public bool Shoot{ get; private set; }

	public void Step(float deltaTime)
	{
		timer -= deltaTime;
		if (timer <= 0) 
		{
			Shoot = true;
			timer += shootPeriod;
		}
		else
		{
			Shoot = false;
		}
		UpdateSpriteScale (shootPeriod);
	}

	void UpdateSpriteScale(float duration)
	{
		float curT = timer / duration;
		// Just after a shot curT is about 1, which gives a sprite 0.8 wide by 1.2 tall. It eases
		// back to 1 by 1 as timer nears 0.
		float inverseScale = 1 - curT * 0.2f;
		float scale = 1 + curT * 0.2f;
		spriteTransform.transform.localScale = new Vector3 (inverseScale, scale, 1);
	}


	void OnTriggerEnter2D(Collider2D other) 
	{
		collidingWithDude = true;
		Dude = other.GetComponent<Dude>();
	}
}
