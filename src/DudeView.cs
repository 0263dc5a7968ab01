/*
 * Draws a dude as one sprite: Setup stores its type, order and colour, and the mode calls read
 * that type, so Setup must run before either.
 */
using UnityEngine;

public class DudeView : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;

	public DudeType DudeType { get; private set; }

	public void Setup(DudeType type, int sortingOrder)
	{
		DudeType = type;
		spriteRenderer.sortingOrder = sortingOrder;
		spriteRenderer.color = type.dudeColor;
	}

	public void SetModeWait()
	{
		spriteRenderer.sprite = DudeType.dudeWaitingModeSprite;
	}

	/// <summary>
	/// While on the rope.
	/// </summary>
	public void SetModeSlide()
	{
		spriteRenderer.sprite = DudeType.dudeSlidingModeSprite;
	}
}
