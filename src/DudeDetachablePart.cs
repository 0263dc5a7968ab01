using UnityEngine;

/// <summary>
/// An inactive child of the dude that stays behind when the dude is killed. Its DestroyLater
/// starts counting once the part is active.
/// </summary>
public class DudeDetachablePart : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;
	public AudioSource audioSource;
	public DestroyLater destroyLater;

	public void KillAndDetach(DudeType type)
	{
		// Leaves the dying dude where it is.
		transform.SetParent(null, true);
		gameObject.SetActive(true);
		destroyLater.enabled = true;
		spriteRenderer.color = type.dudeColor;
		if (SoundManager.SoundOn)
		{
			audioSource.clip = type.GetDeathSound();
			audioSource.Play();
		}
	}
}
