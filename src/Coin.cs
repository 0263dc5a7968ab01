/*
 * Collectible coin with a sprite child that can be hidden or shown. Any trigger entry sets picked,
 * and the pick sound plays at the caller's pitch only when sound is on.
 */
using UnityEngine;
using Pelnelin;


public class Coin : MonoBehaviour
{
	[SerializeField]
	SpriteRenderer coinSprite;
	public bool picked;
	[SerializeField]
	AudioSource audioSource;

	public bool IsHidden { get { return !coinSprite.gameObject.activeSelf; } }


	public void PlayPickedSound(float pitch)
	{
		if (SoundManager.SoundOn)
		{
			audioSource.pitch = pitch;
			audioSource.Play();
		}
	}

	public void Hide()
	{
		coinSprite.gameObject.SetActive(false);
	}

	public void Show()
	{
		coinSprite.gameObject.SetActive(true);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		picked = true;
	}
}
